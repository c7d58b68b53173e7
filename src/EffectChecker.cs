/*
 * Optionally randomizes an effect's Animator speed when StartEff runs, and hides the effect object
 * when EndEff runs.
 */
using UnityEngine;

public class EffectChecker : MonoBehaviour {

    //エフェクトのスピード調整
    public Vector2 RandSpeed;

    //Animatorを取る
    Animator EffAnim;

    bool Randmize = true;

    public bool EndCheckOnly; //エフェクト終了だけを見るか

	// Use this for initialization
	void Start () {
        if (EndCheckOnly) { return; }

        // A zero in either bound turns off randomization, leaving the Animator's speed unchanged.
        if (RandSpeed.x == 0 || RandSpeed.y == 0)
        { Randmize = false; }

        EffAnim = GetComponent<Animator>();
	}
	
    //演出開始
    void StartEff()
    {
        if (Randmize)
        {
            EffAnim.speed = Random.Range(RandSpeed.x, RandSpeed.y);
        }
    }

    //演出終わり
    void EndEff()
    {
        gameObject.SetActive(false);
    }
}
