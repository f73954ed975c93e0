using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Collects characters seen through the sphere trigger, picks the nearest one and turns the parent
/// toward it while sight mode is on. The three lists are filled together and stay index-aligned.
/// </summary>
public class lockon : MonoBehaviour
{
    public List<Transform> data;
	public List<Vector3> heightdata;
    public List<chara> charadata;
	SphereCollider spc;
    public bool lockonf = false;
    asight asg;
    public bool alreadylocked = false;
    RaycastHit hitobj;
	bool lasthitcheck=false;
	public int minindex=0;
    // Use this for initialization
    void Start()
    {
        charadata = new List<chara>();
		heightdata = new List<Vector3>();
        data = new List<Transform>();
        asg = GetComponent<asight>();
        spc=GetComponent<SphereCollider>();
		spc.enabled=false;
		GameSetting gc=new GameSetting();
        savedata.GetSetting(gc);
		// When the saved lockondisable setting is on, FixedUpdate always takes the reset branch,
		// so nothing is ever locked.
		lockonf = gc.lockondisable;
    }

    void OnTriggerStay(Collider coll)
    {
        if (!alreadylocked)
        {
            // Layers 9, 11 and 21 are excluded from the ray, so they neither block it nor get hit.
            int laymask = (1 << 9) | (1 << 11) | (1 << 21);
            laymask = ~laymask;
            chara c = coll.gameObject.GetComponent<chara>();
			if (c!=null) {
            	// The ray aims 1.3 units above the collider's pivot. The character is then read
            	// from the hit, so whatever blocks the ray is what gets recorded.
            	if (Physics.Raycast(transform.parent.position, coll.gameObject.transform.position + Vector3.up * 1.3f - transform.parent.position, out hitobj, 600, laymask))
            	{
                	c = hitobj.transform.gameObject.GetComponent<chara>();
                	if (c != null && c.attribute > 0 && c.nowhp != 0)
                	{
						CapsuleCollider mc=hitobj.transform.gameObject.GetComponent<CapsuleCollider>();
						if (mc!=null)
						{
							if (hitobj.transform.parent==null)
							{
                        		// The offset is half the scaled capsule height. For example,
                        		// height 2 at scale 1.5 gives 1.5. Only the x scale is used, and
                        		// at most one parent level.
                        		heightdata.Add(new Vector3(0, mc.height*hitobj.transform.localScale.x / 2, 0));
							}
							else
							{
								heightdata.Add(new Vector3(0, mc.height*hitobj.transform.localScale.x*hitobj.transform.parent.localScale.x / 2, 0));
							}
						}
						else
						{
							BoxCollider box=hitobj.transform.gameObject.GetComponent<BoxCollider>();
							// With neither a capsule nor a box the offset is zero, but an entry is
							// still added so the lists stay aligned.
							heightdata.Add(new Vector3(0, box!=null ? box.size.y*hitobj.transform.localScale.x / 2 : 0, 0));
						}
						data.Add(hitobj.transform);
                        charadata.Add(c);
                	}
            	}
			}
			// Set even when nothing was hit, so the next FixedUpdate still runs the nearest pass
			// and turns the sphere off again.
			lasthitcheck=true;
        }
    }
    void FixedUpdate()
    {
		// Comparison is on squared distance, so this sentinel stands for a distance of 10000.
		float mindistence=100000000;
		if (!alreadylocked&&lasthitcheck)
		{
			for (int i = 0; i < data.Count; i++)
			{
				float tempdis=Vector3.SqrMagnitude(data[i].position-transform.position);
				if (tempdis<mindistence)
				{
					minindex=i;
					mindistence=tempdis;
				}
			}
			spc.enabled=false;
			lasthitcheck=false;
		}
        if (asg.sightmode && !lockonf)
        {
            // minindex is -1 only after a reset. It becomes valid again once a scan finds at least
            // one entry.
            if (data.Count > 0 && minindex!=-1)
            {
				alreadylocked=true;
                transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, Quaternion.LookRotation((data[minindex].position+heightdata[minindex]) - transform.parent.position, Vector3.up), 0.3f);
                // A dead or inactive target clears the lists and reopens the scan.
                if (charadata[minindex].nowhp == 0 || charadata[minindex].gameObject.activeSelf==false)
                {
                    alreadylocked = false;
                    data.Clear();
                    charadata.Clear();
					heightdata.Clear();
					spc.enabled=true;
                }
            }
            else
            {
                spc.enabled = true;
            }
        }
        else
        {
			minindex=-1;
			lasthitcheck=false;
            alreadylocked = false;
            data.Clear();
            charadata.Clear();
			heightdata.Clear();
            spc.enabled = false;
        }
    }
}
