/*
 * Lets the player buy and place the selected spawn entry. On Fire1 with enough money, a ray from
 * the screen center must hit a free planet or a direct child of one. Spawn then charges Cost,
 * places ToSpawn at the hit point facing the hit collider's center with spawnRotation added, and
 * hides the instruction text. The scroll wheel or the Select axis cycles Selected and refreshes
 * the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnOnMouseClick : MonoBehaviour {
	public Vector3 spawnRotation = new Vector3(0f,-90f,0f);
	public Quaternion spawnRotationQ = new Quaternion(0f,-90f,0f,0f);
	public float Distance = 200f;

	public int Selected=0;
	public List<NameSpawnPair> Spawns;
	public int Materials = 0;

	public GUIText SelectedText;
	public GUIText DescText;
	public GUIText InstructionText;

	// Use this for initialization
	void Start () {
		SetText();
	}

	// Update is called once per frame
	void Update () {

		// The money check here only gates the raycast; Spawn charges through RemoveMoney, which
		// returns false without deducting when funds are short.
		if(Input.GetButtonDown("Fire1")&&Wallet.GetMoney()>=Spawns[Selected].Cost)
		{
			RaycastHit rch;
			// Viewport (0.5, 0.5) is the screen center, so placement aims where the camera looks.
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
			if (Physics.Raycast (ray,out rch, Distance))
			{
				Planet p = rch.collider.gameObject.GetComponent<Planet>();
				if(p == null && rch.collider.transform.parent != null)
				{
					p = rch.collider.transform.parent.gameObject.GetComponent<Planet>();
				}

				if(p != null && !p.Captured)
				{
					Spawn(rch);
				}
			}
		}

		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if(Input.GetButtonDown("Select"))
		{
			if(Input.GetAxis("Select")>0f)
			{
				scroll = 1f;
			}
			else
			{
				scroll = -1f;
			}
		}

		if(scroll!=0f)
		{
			if(scroll>0)
			{
				Selected++;
				//spawn select right
			}
			else
			{
				Selected--;
			}

			// Selection wraps both ways: stepping past the last entry goes to 0, and stepping
			// below 0 goes to the last entry.
			if(Selected>=Spawns.Count)
			{
				Selected=0;
			}
			else if(Selected<0)
			{
				Selected=Spawns.Count-1;
			}

			SetText();
		}
	}

	void Spawn(RaycastHit hitLocation)
	{
		//get your cash
		if(Wallet.RemoveMoney(Spawns[Selected].Cost))
		{
			//spawn prefab

			GameObject obj = Instantiate(Spawns[Selected].ToSpawn,hitLocation.point,Quaternion.identity) as GameObject;

			obj.transform.LookAt(hitLocation.collider.transform.position);
			Quaternion quat =  obj.transform.rotation;
			quat.eulerAngles = obj.transform.rotation.eulerAngles;
			quat.eulerAngles += spawnRotation;
			obj.transform.rotation = quat;

			if(InstructionText!=null && InstructionText.enabled)
			{
				InstructionText.enabled=false;
			}
		}
	}

	void SetText()
	{
		//this one is ok, really
		if(SelectedText!=null)
		{
			SelectedText.text=string.Format("[ {0} ${1} ]",Spawns[Selected].Name,Spawns[Selected].Cost);
		}

		//whatever, slap that shit in
		if(DescText!=null)
		{
			DescText.text=string.Format("[ {0} ]",Spawns[Selected].Description);
		}
	}
}

[System.Serializable]
public class NameSpawnPair
{
	public string Name;
	public int Cost;
	public GameObject ToSpawn;
	public string Description;
}
