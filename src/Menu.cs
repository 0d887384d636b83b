/*
 * Polls input each frame to quit, toggle the menu and controls panels, toggle cursor lock, reload
 * scene 1, and add 10 money on Shift+4. Start applies the initial panel visibility set in the
 * inspector.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public bool ShowMenu;
	public GameObject menu;
	public bool ShowControls;
	public GameObject controls;

	public bool MouseLock;

	// Use this for initialization
	void Start () {
		menu.SetActive(ShowMenu);
		controls.SetActive(ShowControls);
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Quit"))
		{
			Application.Quit();
		}

		if(Input.GetButtonDown("Controls"))
		{
			ShowControls=!ShowControls;
			controls.SetActive(ShowControls);
		}

		if(Input.GetButtonDown("Menu"))
		{
			ShowMenu = !ShowMenu;
			menu.SetActive(ShowMenu);
		}

		if(Input.GetButtonDown("Mouse Lock"))
		{
			LockMouse();
		}

		if(Input.GetButtonDown("Restart"))
		{
			Application.LoadLevel(1);
		}

		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				Wallet.AddMoney(10);
			}
		}
	}

	void LockMouse () 
	{
		// Each call flips the lock state, hiding the cursor while locked and showing it while
		// free.
		MouseLock = !MouseLock;
		Screen.lockCursor = MouseLock;
		Screen.showCursor = !MouseLock;
	}
}
