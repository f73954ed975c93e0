/*
 * Shows a difficulty picker. Start hides the "GUIs" object, pauses helper, finds the three
 * difficulty buttons, their labels and the reward preview children, and labels each button with
 * its required level. Update tints red the labels whose level is above the player's chara.lv,
 * toggles a selection when a touch ends on an unlocked button, and fills the preview from
 * carddata. Tapping gogogo while a choice is held stores the chosen level, reward card and rate in
 * PreviewLabs.PlayerPrefs and loads nextscene. OnDestroy undoes the hiding and the pause, and
 * level, rewardindex and rewardrate are read at indexes 0 to 2, so each needs three entries.
 */
using UnityEngine;
using System;
using PreviewLabs;


public class dungeonUI : MonoBehaviour {

    public string nextscene;	
    /// <summary>
    /// For each difficulty, an index into carddata.data that picks the reward card; the chosen one
    /// is also saved as dung_unique.
    /// </summary>
    public int[] rewardindex;
    public int[] level;
    public Texture choise;
    public Texture notchoise;
    /// <summary>
    /// For each difficulty, the reward chance in percent; rewardmanager compares it against a
    /// random roll from 0 to 100.
    /// </summary>
    public float[] rewardrate;

    private GUITexture[] diffi;
    private GUIText[] diffit;
    private GUITexture gogogo;   
	private GUITexture cardprev;
	private GUIText cardname;
	private GUIText rare;
	private GUIText CP;
	private GUIText rate;
    private carddata cardd;
	/// <summary>
	/// -1 means no difficulty is selected; otherwise it holds the index, 0 to 2, of the selected
	/// button.
	/// </summary>
	private int nowchoise = -1;
	private bool first = true;

    private GameObject gui;

    private chara ca;
    // Use this for initialization
    void Start ()
    {
        ca = GameObject.Find("Player").GetComponent<chara>();
        //ヘルプ画面以外のUIを見えなく
        gui = GameObject.Find("GUIs");
        // Hidden here and shown again in OnDestroy, as a pair with helper.Pause and helper.Play.
        gui.SetActive(false);
        helper.Pause();

        diffit = new GUIText[3];
		diffi = new GUITexture[3];
        diffi[0] = transform.FindChild ("easy").GetComponent<GUITexture>();
		diffi[1] = transform.FindChild ("normal").GetComponent<GUITexture>();
		diffi[2] = transform.FindChild ("hard").GetComponent<GUITexture>();
        diffit[0] = transform.FindChild("easytext").GetComponent<GUIText>();
        diffit[1] = transform.FindChild("normaltext").GetComponent<GUIText>();
        diffit[2] = transform.FindChild("hardtext").GetComponent<GUIText>();
        gogogo = transform.FindChild ("gogogo").GetComponent <GUITexture>();
		cardprev = transform.FindChild ("cardprev").GetComponent <GUITexture>();
		cardname = transform.FindChild ("c_name").GetComponent <GUIText>();
		rate = transform.FindChild ("rate_reward").GetComponent <GUIText>();
		rare = transform.FindChild ("rare_reward").GetComponent <GUIText>();
		CP = transform.FindChild ("cp_reward").GetComponent <GUIText>();

        diffit[0].text = "初級 Lv:" + level[0].ToString();
        diffit[1].text = "中級 Lv:" + level[1].ToString();
        diffit[2].text = "上級 Lv:" + level[2].ToString();
        diffit[0].color = new Color(1, 1, 1);
        diffit[1].color = new Color(1, 1, 1);
        diffit[2].color = new Color(1, 1, 1);
        diffi[0].texture = notchoise;
        diffi[1].texture = notchoise;
        diffi[2].texture = notchoise;
        gogogo.color = new Color(0.2f,0.2f,0.2f,0.4f);
		cardprev.texture = null;
		cardname.text = String.Empty;
		rate.text = String.Empty;
        rare.text = String.Empty;
        CP.text = String.Empty;
        cardd = GameObject.Find ("ALL_carddata").GetComponent <carddata>();        
    }

    void OnDestroy()
    {
        // gui is only assigned in Start; the check skips reactivation while it is unset.
        if (gui != null)
        {
            gui.SetActive(true);
        }
        helper.Play();
    }
	
	// Update is called once per frame
	void Update ()
    {      
        if (first)
        {
            for (int i = 0; i < 3; i++)
            {
                // Locked levels turn red, and the touch code below refuses to select them, so a
                // selection never overwrites this tint.
                if (level[i] > ca.lv)
                {
                    diffit[i].color = new Color(0.8f, 0, 0);
                }
            }
        }
        
        for (int i = 0; i < 3; i++)
        {
            if (Input.touchCount > 0)
            {
                Touch t = Input.GetTouch(0);
                // Only the first touch is read, and a button acts when that touch lifts, so a held
                // finger fires once rather than every frame.
                if (diffi[i].HitTest(t.position) && t.phase == TouchPhase.Ended)
                {
                    // Example: with easy (0) selected, tapping an unlocked normal (1) clears easy
                    // and selects normal. Tapping a locked hard (2) leaves easy selected, because
                    // both level checks fail. Tapping easy again takes the else branch and clears
                    // everything.
                    if (nowchoise != i)
                    {
                        if (nowchoise != -1 && level[i] <= ca.lv)
                        {
                            diffi[nowchoise].texture = notchoise;
                            diffit[nowchoise].color = new Color(1, 1, 1);
                        }
                        if (level[i] <= ca.lv)
                        {
                            nowchoise = i;
                            diffit[i].color = new Color(0, 0, 0);
                            diffi[i].texture = choise;

                            // With as Texture, a path that is missing or not a texture yields
                            // null, which leaves the preview blank.
                            cardprev.texture = Resources.Load(cardd.data[rewardindex[i]].iconpath) as Texture;
                            cardname.text = cardd.data[rewardindex[i]].name;
                            rare.text = "R :" + cardd.data[rewardindex[i]].rank;
                            CP.text = "CP:" + cardd.data[rewardindex[i]].cp;
                            // The cast truncates, so a rate of 37.9 shows as 37%.
                            rate.text = "獲得確率 " + ((int)rewardrate[i]).ToString() + "%";

                            // The brighter gogogo marks the confirm button as usable; the dim
                            // colour comes back whenever nothing is selected.
                            gogogo.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                       
                    }
                    else
                    {
                        diffi[nowchoise].texture = notchoise;
                        diffit[nowchoise].color = new Color(1, 1, 1);
                        cardprev.texture = null;
                        cardname.text = String.Empty;
                        rate.text = String.Empty;
                        rare.text = String.Empty;
                        CP.text = String.Empty;

                        gogogo.color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
                        nowchoise = -1;
                    }
                }
                if (nowchoise != -1 && i == 2)//決定ボタンはループの最後に一度だけ
                {
                    if (gogogo.HitTest(t.position) && t.phase == TouchPhase.Ended)
                    {
                        // dungeonmanager reads dung_lv to raise enemy levels, and rewardmanager
                        // reads dung_unique and dung_rate. Flush writes them before the scene
                        // changes.
                        PreviewLabs.PlayerPrefs.SetInt("dung_lv", level[nowchoise]);
                        PreviewLabs.PlayerPrefs.SetInt("dung_unique", rewardindex[nowchoise]);
                        PreviewLabs.PlayerPrefs.SetFloat("dung_rate", rewardrate[nowchoise]);
                        PreviewLabs.PlayerPrefs.SetString("dung_prename", Application.loadedLevelName);
                        PreviewLabs.PlayerPrefs.Flush();

                        GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(nextscene, true);
                    }
                }
                
            }
        }
	}
}
