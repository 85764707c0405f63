/*
 * Shows the typed string in FakeText after ArabicSupport's ArabicFixer.Fix has processed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixArabicInbutFeald : MonoBehaviour {

	public Text FakeText;


	public   void FixInput (string text)
	{
		FakeText.text = ArabicSupport.ArabicFixer.Fix (text, false, false);

	}



}
