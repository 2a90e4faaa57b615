/*
 * Shows queued speech lines one at a time in a bubble. AddMessage queues a line and shows it at
 * once only when the bubble is hidden, and Update moves to the next line after showTime seconds,
 * hiding the bubble once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hunters' speech: queued lines, each shown a few seconds.
/// </summary>
public class MessageUI : MonoBehaviour
{
	public enum MessageType { Hunter }

	public GameObject bubble;
	public UILabel messageLabel;
	public float showTime = 3f;

	Queue<string> mMessages = new Queue<string>();
	float mTimer;

	public string currentMessage { get { return bubble.activeSelf ? messageLabel.text : null; } }

	public void AddMessage(MessageType type, string message)
	{
		mMessages.Enqueue(message);
		if (!bubble.activeSelf)
			_Next();
	}

	void _Next()
	{
		mTimer = 0f;
		bubble.SetActive(mMessages.Count > 0);
		if (mMessages.Count > 0)
			messageLabel.text = mMessages.Dequeue();
	}

	void Update()
	{
		if (bubble.activeSelf)
		{
			mTimer += RealTime.deltaTime;
			if (mTimer >= showTime)
				_Next();
		}
	}
}
