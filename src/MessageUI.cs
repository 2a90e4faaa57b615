using UnityEngine;

public class MessageUI : MonoBehaviour
{
	public enum MessageType { Hunter }
	public void AddMessage(MessageType type, string message) { }
}
