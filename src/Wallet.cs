using UnityEngine;

public class Wallet : MonoBehaviour {
	public static Wallet Instance;
	public GUIText display;
	public int StartMoney = 15;
	public float SizeTime = 0.05f;//in seconds (animation)
	public int FontIncrease = 2;
	public int MaxIncrease = 12;

	//private properties
	private static int Money=0;
	private float fontSize;
	private float timer;

	// Use this for initialization
	void Start () {
		Instance = this;
		Money = StartMoney;
		fontSize = display.fontSize;
		SetText();
	}
	
	// Update is called once per frame
	void Update () {
		if(display.fontSize>fontSize)
		{
			timer-=Time.deltaTime;

			if(timer<0f)
			{
				display.fontSize-=1;
				timer=SizeTime;
			}
		}
	}

	public static void AddMoney(int amount)
	{
		Money+=amount;
		Instance.Bump();
		Instance.SetText();
	}

	public static bool RemoveMoney(int amount)
	{
		// Returns false and leaves Money unchanged when funds are short.
		if(Money>=amount)
		{
			Money-=amount;
			Instance.SetText();
			return true;
		}
		else
		{
			return false;
		}
	}

	public void SetText()
	{
		display.text=string.Format("[ ${0} ]",Money);
	}

	public static int GetMoney()
	{
		return Money;
	}

	/// <summary>
	/// Fuck yeah, it bumps.
	/// </summary>
	public void Bump()
	{
		// Grows by FontIncrease while at most MaxIncrease above base: base 20, MaxIncrease 12 tops out at 34;
		// Update then shrinks it 1 point per SizeTime.
		if(display.fontSize <= fontSize + MaxIncrease)
		{
			display.fontSize+=FontIncrease;
		}
		timer=SizeTime;
	}
}
