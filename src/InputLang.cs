using UnityEngine;
using Rewired.UI.ControlMapper;
using Rewired;
public class InputLang : MonoBehaviour {
	public ControlMapper ControlMapperx;
	public LanguageData En;
	private int Lang;
	// Use this for initialization
	void Start () {
		// Replaces any Inspector-assigned mapper with this GameObject's ControlMapper.
		ControlMapperx = GetComponent<ControlMapper>();
		// An unset "Lang" key reads as 0, which keeps the default text.
		Lang = PlayerPrefs.GetInt ("Lang");
		if (Lang == 1) {
				ControlMapperx.language = En;

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
