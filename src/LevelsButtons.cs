/*
 * List entry for one map. Its buttons pass RealMapNmae, not the shown MapNmae label, to LevelsManG
 * to delete, edit or load that map.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelsButtons : MonoBehaviour {


    public Button EditBt;
    public Button DeleteBt;
    public Text MapNmae;
    public string RealMapNmae;
    public LevelsManG levelsManG;
    public void DeleteKey()
    {
        levelsManG.DeleteKey(RealMapNmae);
    }

    public void EditMap()
    {

        levelsManG.EditMap(RealMapNmae);
    }



    public void LoadMap()
    {

        levelsManG.LoadMap(RealMapNmae);

    }




}
