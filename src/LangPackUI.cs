using UnityEngine;

public class LangPackUI : MonoBehaviour
{
	public void OnChangeLang() { }
}
