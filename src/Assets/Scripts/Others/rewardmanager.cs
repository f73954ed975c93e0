/*
 * Shows the dungeon reward. Start reads dung_unique and dung_rate, may swap in a random card from
 * the gomi range, gives the card to the player and loads its icon at double scale and zero alpha.
 * Update shrinks and fades the icon in, then shows the card name and the return button.
 */
using UnityEngine;
using PreviewLabs;

public class rewardmanager : MonoBehaviour {

    private GUITexture hoshu;
    private GUITexture back;
    private GUITexture cardpic;
    private GUIText cardname;
    private GUITexture ret;
    private carddata cardd;
    private float rate;
    private Vector3 idealsize;
    private int unique;

    //ゴミを拾う設定
    public int gomi_min = 12;
    public int gomi_max = 16;

    // Use this for initialization
    void Start () {
        unique = PreviewLabs.PlayerPrefs.GetInt("dung_unique");
        rate = PreviewLabs.PlayerPrefs.GetFloat("dung_rate");
        cardpic = GameObject.Find ("c_pic").GetComponent<GUITexture>();
        cardname = GameObject.Find("c_name").GetComponent<GUIText>();
        ret = GameObject.Find("ret").GetComponent<GUITexture>();

        ret.color = new Color(0,0,0,0);
        cardpic.color = new Color(0.5f, 0.5f, 0.5f, 0);
        idealsize = cardpic.transform.localScale;
        // The icon starts at double size, and Update eases it back to idealsize with Slerp.
        cardpic.transform.localScale = new Vector3(cardpic.transform.localScale.x*2,cardpic.transform.localScale.y*2,cardpic.transform.localScale.z*2);
        cardname.text = string.Empty;
        cardd = GameObject.Find("ALL_carddata").GetComponent<carddata>();

        // rate is a percent. With 30, any roll above 30 replaces the card with a random index from
        // gomi_min to gomi_max; the +1 is needed because the integer Range excludes its maximum.
        if (rate < Random.Range(0f,100f))
        {
            unique = Random.Range(gomi_min,gomi_max+1);
        }
        GameObject.Find("Player").GetComponent<player>().GetCard(unique);
        cardpic.texture = Resources.Load(cardd.data[unique].iconpath) as Texture;
    }

    void OnDestroy()
    {

    }
	
	// Update is called once per frame
	void Update () {
        cardpic.transform.localScale = Vector3.Slerp(cardpic.transform.localScale,idealsize,0.3f);
        cardpic.color = new Color(0.5f,0.5f,0.5f,Mathf.SmoothStep(cardpic.color.a, 0.5f, 0.3f));
        // SmoothStep only approaches 0.5 each frame, so this threshold just below 0.5 decides when
        // the reveal is done.
        if (cardpic.color.a > 0.499f)
        {
            cardname.text = "-" + cardd.data[unique].name + "-";
            ret.color = new Color(0.5f,0.5f,0.5f,0.5f);
        }
    }
}
