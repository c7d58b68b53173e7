/*
 * Picks one field image index for the stage, taken from FOM.VirtualStageNum when FOM.UseDebug is
 * set and from GM.SelectStage otherwise. That index selects both the skybox material and a
 * background prefab instantiated under ParentTarget, so both arrays need an entry for every
 * FieldImageNum.
 */
using UnityEngine;

public class FieldBackImage : MonoBehaviour
{
    GameManager GM;
	StageManager StageM;
    FieldObjManager FOM;
    public Material[] FieldSkyMat;                      // パネルに反映させるマテリアル
    public GameObject[] FieldBackSet;                   // 背景セットプレハブ
    public Transform ParentTarget;                      // 背景セットを表示させる親オブジェクト
    public Skybox Sky;

    void Start ()
    {
        GM = GlobalManager.Singleton.Game;
		StageM = GlobalManager.Singleton.Stage;
        FOM = GetComponent<FieldObjManager>();
        SetFieldImage();
    }

    public void SetFieldImage()
    {
        int fieldnumber = 0;

        if (FOM.UseDebug)
        {
            fieldnumber = StageM.Stages[FOM.VirtualStageNum].FieldImageNum;
        }
        if (!FOM.UseDebug)
        {
            fieldnumber = StageM.Stages[GM.SelectStage].FieldImageNum;
        }

        Sky.material = FieldSkyMat[fieldnumber];

        // The new background is placed at ParentTarget's local origin at unit scale.
        GameObject genObj = Instantiate(FieldBackSet[fieldnumber]);
        genObj.transform.parent = ParentTarget;
        genObj.transform.localPosition = new Vector2(0, 0);
        genObj.transform.localScale = new Vector2(1, 1);
    }
}
