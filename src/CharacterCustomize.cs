/*
 * Builds a customizable character from saved choices: a head mask prefab parented to a head bone,
 * a skin texture with matching blend shapes, and a garment colour. Awake loads the saved JSON from
 * PlayerPrefs except in the "Online" scene. There, Start has the owning client broadcast its JSON
 * through the buffered LoadDeta RPC, and every copy builds after a delay. InetChar must run before
 * the colour or mask methods, because it creates the head and captures the garment materials they
 * modify. The Next/Back methods cycle the choices, and SaveCharacter writes the current indexes
 * back as JSON.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterCustomize : MonoBehaviour {
	public SkinnedMeshRenderer CharacterMesh;
	public GameObject HeadBone;
    public GameObject colorUi;
    /// <summary>
    /// Starts at -1 so that, if no data has been loaded, the range check in InetChar resets it to
    /// 0.
    /// </summary>
    private int MaskNumber=-1;
    private string[] HeadMask;
	private string[] SkinTexture;
	private int SkinNumber;
	private Material CharacterMaterial;
    public GameObject Halfdshdash;
    public GameObject dushdashFull;
    private int SkinColor;
	private GameObject head;
	private Material FDT;
	private Material HDT;
    private Material FD;
    private Material HD;
    private Quaternion TempQ;
	private Vector3 TempP;
    private CharacterDeta SaveLoad = new CharacterDeta();
    private void Awake()
    {
        // One-time flag: on the first run the saved customization is deleted, and the flag ensures
        // this happens only once per install.
        if (PlayerPrefs.GetInt("CharacterCustomizexmxmx",0)==0)
        {
            PlayerPrefs.DeleteKey("CharacterCustomize");
            PlayerPrefs.SetInt("CharacterCustomizexmxmx", 1);
        }
        // Online copies get their data from the LoadDeta RPC sent in Start instead of from local
        // prefs.
        if (SceneManager.GetActiveScene().name == "Online")
        {
            return;
        }
        LoadDeta(PlayerPrefs.GetString("CharacterCustomize"));
    }
    void Start () {
		HeadMask = new string[] {"Character/Mask/0","Character/Mask/1",
	"Character/Mask/2","Character/Mask/3","Character/Mask/4"
	,"Character/Mask/5","Character/Mask/6","Character/Mask/7","Character/Mask/8"
	,"Character/Mask/9","Character/Mask/10","Character/Mask/11","Character/Mask/12"};
        SkinTexture = new string[] { "Character/Skin/0", "Character/Skin/1",
    "Character/Skin/2","Character/Skin/3","Character/Skin/4"
    ,"Character/Skin/5","Character/Skin/6","Character/Skin/7","Character/Skin/8"
    ,"Character/Skin/9","Character/Skin/10","Character/Skin/10"};
        if (SceneManager.GetActiveScene().name == "Online")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                // Only the owner sends its own saved choices; AllBuffered also delivers them to
                // players who join later.
                GetComponent<PhotonView>().RPC("LoadDeta", PhotonTargets.AllBuffered, PlayerPrefs.GetString("CharacterCustomize"));
                StartCoroutine(Loadx());
            }
            else
            {
                StartCoroutine(Loadx());
            }
        }
        // Each character gets its own material instance, so changing its skin texture does not
        // alter other characters.
        CharacterMaterial = new Material(Shader.Find("Quavefen/Character"));
        CharacterMesh.material =CharacterMaterial;
        if (SceneManager.GetActiveScene().name != "Online")
        {
            InetChar();
        }

    }
    IEnumerator Loadx()
    {
        // Gives the buffered LoadDeta RPC a second to set the indexes before InetChar reads them.
        yield return new WaitForSeconds(1.0f);
        InetChar();
    }
	void InetChar () {
		
		// Reading .material yields a per-renderer material; ChangeThoobColor tints these two
		// stored references.
		FDT =dushdashFull.GetComponent<SkinnedMeshRenderer>().material;
		HDT =Halfdshdash.GetComponent<SkinnedMeshRenderer>().material;
		dushdashFull.GetComponent<SkinnedMeshRenderer>().material=FDT;
		Halfdshdash.GetComponent<SkinnedMeshRenderer>().material=HDT;
        // Saved or received indexes may be out of range (for example the initial -1), so they fall
        // back to 0 instead of throwing on the array lookup.
        if (MaskNumber < 0 || MaskNumber >= HeadMask.Length)
        {
            MaskNumber = 0;
        }
        if (SkinNumber < 0 || SkinNumber >= SkinTexture.Length)
        {
            SkinNumber = 0;
        }
        Debug.Log(MaskNumber);
        head = Instantiate(Resources.Load(HeadMask[MaskNumber])) as GameObject;
		
		// Reparenting keeps the world pose, so the prefab's own local position and rotation are
		// captured and reapplied relative to the head bone.
		TempP = head.transform.localPosition;
		TempQ = head.transform.localRotation;
        head.transform.parent = HeadBone.transform;
		head.transform.localPosition =TempP;
		head.transform.localRotation=TempQ;
		CharacterMaterial.mainTexture = Resources.Load(SkinTexture[SkinNumber]) as Texture2D;
		ChangeBlendShape(SkinNumber);
		ChangeThoobColor(SkinColor);
	}
	/// <summary>
	/// Cycles with wraparound through recursion: with 12 skins, Next from 11 gives 12, which resets
	/// to -1 and recurses to 0, while Back from 0 gives -1, which resets to 12 and recurses to 11.
	/// </summary>
	public void NextBackSkin(bool isNext ) {
		if (isNext)
		{
			SkinNumber++;
		}
		else
		{
			SkinNumber--;
		}
		if (SkinNumber < SkinTexture.Length&& SkinNumber !=-1)
		{
			CharacterMaterial.mainTexture = Resources.Load(SkinTexture[SkinNumber]) as Texture2D;
			ChangeBlendShape(SkinNumber);
		}else
		{
			if (isNext)
			{
				SkinNumber =-1;
			}else
			{
				SkinNumber = SkinTexture.Length;
			}
			NextBackSkin(isNext);
		}
	}
	/// <summary>
	/// Same wraparound as NextBackSkin over the 13 masks; the old head is destroyed before the new
	/// prefab is spawned.
	/// </summary>
	public void NextBackMask(bool isNext ) {
		if (isNext)
		{
			MaskNumber++;
		}
		else
		{
			MaskNumber--;
		}
		if (MaskNumber < HeadMask.Length&& MaskNumber !=-1)
		{
			Destroy(head);
            head = Instantiate(Resources.Load(HeadMask[MaskNumber])) as GameObject;
			
            TempP = head.transform.localPosition;
            TempQ = head.transform.localRotation;
            head.transform.parent = HeadBone.transform;
            
			
			head.transform.localPosition = TempP;
			head.transform.localRotation = TempQ;
			// Frees assets no longer referenced after the previous head is destroyed.
			Resources.UnloadUnusedAssets();
		}
		else
		{
			if (isNext)
			{
				MaskNumber =-1;
			}else
			{
				MaskNumber = HeadMask.Length;
			}
			NextBackMask(isNext);
		}
        Debug.Log(MaskNumber);
    }
	/// <summary>
	/// Resets shapes 10, 11 and 1 and hides both garment objects and the colour UI, then enables
	/// only what the chosen skin group needs. The colour picker reappears only for skins 10 and 11
	/// in the "1_gameUi" scene.
	/// </summary>
	public void ChangeBlendShape(int skin) {
		CharacterMesh.SetBlendShapeWeight(10, 0);
        CharacterMesh.SetBlendShapeWeight(11, 0);
        CharacterMesh.SetBlendShapeWeight(1, 0);
        if (SceneManager.GetActiveScene().name == "1_gameUi")
        {
            colorUi.SetActive(false);
        }
        CharacterMesh.SetBlendShapeWeight(4, 10);
	    dushdashFull.SetActive(false);
        Halfdshdash.SetActive(false);
        if (skin == 6 || skin == 5)
		{
			CharacterMesh.SetBlendShapeWeight(3, 100);
			CharacterMesh.SetBlendShapeWeight(0, 100);
		}else if (skin == 2||skin == 9||skin==0)
		{
			CharacterMesh.SetBlendShapeWeight(3, 100);
			CharacterMesh.SetBlendShapeWeight(0, 23);
		}else if (skin == 7|| skin == 8)
		{
			CharacterMesh.SetBlendShapeWeight(3, 0);
			CharacterMesh.SetBlendShapeWeight(0, 23);
			CharacterMesh.SetBlendShapeWeight(1, 100);
            
        }else if (skin == 10)
        {
            dushdashFull.SetActive(true);
            CharacterMesh.SetBlendShapeWeight(10, 100);
            CharacterMesh.SetBlendShapeWeight(3, 100);
            CharacterMesh.SetBlendShapeWeight(0, 0);
            CharacterMesh.SetBlendShapeWeight(1, 0);
            if (SceneManager.GetActiveScene().name == "1_gameUi")
            {
                colorUi.SetActive(true);
            }
        }
        else if (skin == 11)
        {
            Halfdshdash.SetActive(true);
            CharacterMesh.SetBlendShapeWeight(11, 0);
            CharacterMesh.SetBlendShapeWeight(3, 100);
            CharacterMesh.SetBlendShapeWeight(0, 0);
            CharacterMesh.SetBlendShapeWeight(1, 0);
            if (SceneManager.GetActiveScene().name == "1_gameUi")
            {
                colorUi.SetActive(true);
            }
        }
        else
        {
			CharacterMesh.SetBlendShapeWeight(3, 0);
			CharacterMesh.SetBlendShapeWeight(0, 23);
		}
	}
	/// <summary>
	/// Stores the index even when nothing matches, so SaveCharacter persists it; indexes outside
	/// 0–7 leave both materials' colours unchanged. Both garment materials always receive the same
	/// colour.
	/// </summary>
	public void ChangeThoobColor(int colNum) {
		SkinColor=colNum;
		if (colNum ==0)
		{
			FDT.color=MenuDecalManagers.HexToColor("ECECECFF");
			HDT.color=MenuDecalManagers.HexToColor("ECECECFF");
            Debug.Log(HDT.color);
        }
		else if (colNum ==1)
		{
			FDT.color=MenuDecalManagers.HexToColor("0F0F0FFF");
			HDT.color=MenuDecalManagers.HexToColor("0F0F0FFF");
		}
		if (colNum ==2)
		{
			FDT.color=MenuDecalManagers.HexToColor("5E5E5EFF");
			HDT.color=MenuDecalManagers.HexToColor("5E5E5EFF");
		}
		if (colNum ==3)
		{
			FDT.color=MenuDecalManagers.HexToColor("80653DFF");
			HDT.color=MenuDecalManagers.HexToColor("80653DFF");
		}
		if (colNum ==4)
		{
			FDT.color=MenuDecalManagers.HexToColor("2F3541FF");
			HDT.color=MenuDecalManagers.HexToColor("2F3541FF");
		}
		if (colNum ==5)
		{
			FDT.color=MenuDecalManagers.HexToColor("4F2411FF");
			HDT.color=MenuDecalManagers.HexToColor("4F2411FF");
		}
		if (colNum ==6)
		{
			FDT.color=MenuDecalManagers.HexToColor("9E9E9EFF");
			HDT.color=MenuDecalManagers.HexToColor("9E9E9EFF");
		}
		if (colNum ==7)
		{
			FDT.color=MenuDecalManagers.HexToColor("D5CAC4FF");
			HDT.color=MenuDecalManagers.HexToColor("D5CAC4FF");
		}
	}
    /// <summary>
    /// Choices are only persisted when this is called; cycling alone changes nothing in
    /// PlayerPrefs.
    /// </summary>
    public void SaveCharacter() {
            SaveLoad.MaskNum=MaskNumber;
            SaveLoad.SkinNum=SkinNumber;
            SaveLoad.SkinColor=SkinColor;
           string json= JsonConvert.SerializeObject(SaveLoad);
            PlayerPrefs.SetString("CharacterCustomize",json);
           
        
    }
    /// <summary>
    /// Callable locally from Awake or remotely through Photon; it only sets the indexes, and
    /// InetChar applies them later.
    /// </summary>
    [PunRPC]
    public void LoadDeta(string characterData)
    {
        Debug.Log("Deta Was REnnsnasmnasmn");
        CharacterDeta data = null;
        // Strings of five characters or fewer, including the empty string GetString returns for a
        // missing key, are treated as no data and produce all-zero defaults.
        if (characterData != null && characterData.Length > 5)
        {
            data = JsonConvert.DeserializeObject<CharacterDeta>(characterData);
        }
        if (data != null)
        {
            MaskNumber = data.MaskNum;
            SkinNumber = data.SkinNum;
            SkinColor = data.SkinColor;
        }
    else
        {
            MaskNumber =0;
            SkinNumber = 0;
            SkinColor = 0;
        }
    }

}
/// <summary>
/// JSON shape stored under the "CharacterCustomize" PlayerPrefs key and sent over the RPC.
/// </summary>
public class CharacterDeta
{
    public int MaskNum { get; set; }
    public int SkinNum { get; set; }
    public int SkinColor { get; set; }
}
