using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TextFieldEvbetec : MonoBehaviour
{
	public bool bDebug;

	private bool[] bIsValidAr;

	public GUISkin guiSkin;

	public string[] strInxAr;

	public bool[] bActiveAr;

	public string[] strInputAr;

	public string[] strInputDefaultAr;

	public int[] iCountMaxAr;

	public bool[] bPasswordAr;

	private bool[] bPasswordDefaultAr;

	public bool[] bCanInputAr;

	public int[] iCanInputModeAr;

	public bool[] bCanInputEscapeAr;

	public bool[] bToLowerAr;

	public Vector2[] vec2PositionAr;

	public Vector2[] vec2ScaleAr;

	private Rect[] rectAr;

	public bool[] bRecoverWhenEmptyAr;

	private int iKeepFocusInx = -1;

	public string strFocusNowInx = string.Empty;

	public string strFocusNowInput = string.Empty;

	private bool bFocusTemp;

	private List<string> strInxList = new List<string>();

	public EventSenderT<string> evtFocused = new EventSenderT<string>();

	public EventSenderT<string> evtFocusedCancel = new EventSenderT<string>();

	public EventSender evtTextFieldEnter = new EventSender();

	private RegexUtilitiesEvbetec regexUtilitiesEvbetec = new RegexUtilitiesEvbetec();

	private int iLoop;

	private int iFontSize = -1;

	private void Awake()
	{
		this.bPasswordDefaultAr = new bool[this.bPasswordAr.Length];
		this.bPasswordAr.CopyTo(this.bPasswordDefaultAr, 0);
		for (int i = 0; i < this.strInxAr.Length; i++)
		{
			this.strInxList.Add(this.strInxAr[i]);
		}
		this.initialize();
	}

	public void initialize()
	{
		for (int i = 0; i < this.strInputAr.Length; i++)
		{
			this.strInputAr[i] = this.strInputDefaultAr[i];
		}
		this.clearFocus();
		this.bIsValidAr = new bool[this.strInxAr.Length];
	}

	private void Start()
	{
		this.setPosition();
	}

	public void setPosition()
	{
		Vector2 screenMove = CameraEvbetec.getScreenMove();
		int num = 0;
		this.rectAr = new Rect[this.strInputAr.Length];
		while (num < this.strInputAr.Length)
		{
			this.rectAr[num] = new Rect(this.vec2PositionAr[num].x - screenMove.x + base.transform.localPosition.x, this.vec2PositionAr[num].y + screenMove.y + base.transform.localPosition.y, this.vec2ScaleAr[num].x, this.vec2ScaleAr[num].y);
			num++;
		}
	}

	private void OnGUI()
	{
		if (this.bDebug)
		{
			this.setPosition();
		}
		GUI.skin = this.guiSkin;
		if (this.bFocusTemp)
		{
			GUI.SetNextControlName("FocusTemp");
			GUI.TextField(new Rect(-9999f, -9999f, 0f, 0f), string.Empty);
			GUI.FocusControl("FocusTemp");
			this.bFocusTemp = false;
		}
		for (this.iLoop = 0; this.iLoop < this.strInputAr.Length; this.iLoop++)
		{
			GUI.SetNextControlName(this.iLoop.ToString());
			if (this.bActiveAr[this.iLoop])
			{
				if (this.bCanInputAr[this.iLoop])
				{
					if (this.bPasswordAr[this.iLoop] && !(this.strInputAr[this.iLoop] == this.strInputDefaultAr[this.iLoop]))
					{
						this.strInputAr[this.iLoop] = GUI.PasswordField(this.rectAr[this.iLoop], this.strInputAr[this.iLoop], '*', this.iCountMaxAr[this.iLoop]);
					}
					else
					{
						this.strInputAr[this.iLoop] = GUI.TextField(this.rectAr[this.iLoop], this.strInputAr[this.iLoop], this.iCountMaxAr[this.iLoop]);
					}
				}
				else if (this.bPasswordAr[this.iLoop] && !(this.strInputAr[this.iLoop] == this.strInputDefaultAr[this.iLoop]))
				{
					GUI.PasswordField(this.rectAr[this.iLoop], this.strInputAr[this.iLoop], '*', this.iCountMaxAr[this.iLoop]);
				}
				else
				{
					GUI.TextField(this.rectAr[this.iLoop], this.strInputAr[this.iLoop], this.iCountMaxAr[this.iLoop]);
				}
			}
			else
			{
				GUI.TextField(new Rect(-9999f, -9999f, 0f, 0f), string.Empty);
			}
		}
		if (this.strFocusNowInx != string.Empty && this.strFocusNowInx != "FocusTemp")
		{
			int num = int.Parse(this.strFocusNowInx);
			if (this.strInputAr[num] != this.strFocusNowInput && this.strInputAr[num] != this.strInputDefaultAr[num] && this.strInputAr[num] != string.Empty)
			{
				this.checkInput(num);
			}
		}
		if (this.strFocusNowInx != GUI.GetNameOfFocusedControl())
		{
			if (this.strFocusNowInx != string.Empty && this.strFocusNowInx != "FocusTemp" && this.bActiveAr[int.Parse(this.strFocusNowInx)])
			{
				this.onFocusedCancelLocal(this.strFocusNowInx);
			}
			this.strFocusNowInx = GUI.GetNameOfFocusedControl();
			if (this.strFocusNowInx == string.Empty || this.strFocusNowInx == "FocusTemp")
			{
				this.onFocusedLocal(this.strFocusNowInx);
			}
			else if (this.bActiveAr[int.Parse(this.strFocusNowInx)])
			{
				this.onFocusedLocal(this.strFocusNowInx);
			}
			else
			{
				this.clearFocus();
			}
		}
		if (0 <= this.iKeepFocusInx && this.iKeepFocusInx < this.strInputAr.Length && GUI.GetNameOfFocusedControl() == string.Empty)
		{
			GUI.FocusControl(this.iKeepFocusInx.ToString());
		}
		if (Event.current.type == EventType.KeyUp && Event.current.keyCode.ToString() == "Return")
		{
			this.evtTextFieldEnter.DoSomething();
		}
	}

	public void setIsValid(string i_s, bool i_b)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return;
		}
		this.setIsValid(num, i_b);
	}

	public void setIsValid(int i_i, bool i_b)
	{
		if (i_i < 0 || i_i >= this.bIsValidAr.Length)
		{
			return;
		}
		this.bIsValidAr[i_i] = i_b;
	}

	public bool getIsValid(string i_s)
	{
		int num = this.strInxList.IndexOf(i_s);
		return num != -1 && this.getIsValid(num);
	}

	public bool getIsValid(int i_i)
	{
		return i_i >= 0 && i_i < this.bIsValidAr.Length && this.bIsValidAr[i_i];
	}

	public int getTextFieldInx(string i_s)
	{
		return this.strInxList.IndexOf(i_s);
	}

	public void setActive(string i_s, bool i_b)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return;
		}
		this.setActive(num, i_b);
	}

	public void setActive(int i_i, bool i_b)
	{
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return;
		}
		this.bActiveAr[i_i] = i_b;
	}

	public void setInput(string i_s, string i_sInput)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return;
		}
		this.setInput(num, i_sInput);
	}

	public void setInput(int i_i, string i_sInput)
	{
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return;
		}
		this.strInputAr[i_i] = i_sInput;
	}

	public string getInput(string i_s)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return null;
		}
		return this.getInput(num);
	}

	public string getInput(int i_i)
	{
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return null;
		}
		return this.strInputAr[i_i];
	}

	public void setInputDefault(string i_s, string i_sInputDefault)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return;
		}
		this.setInputDefault(num, i_sInputDefault);
	}

	public void setInputDefault(int i_i, string i_sInputDefault)
	{
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return;
		}
		this.strInputDefaultAr[i_i] = i_sInputDefault;
	}

	public string getInputDefault(string i_s)
	{
		int num = this.strInxList.IndexOf(i_s);
		if (num == -1)
		{
			return null;
		}
		return this.getInputDefault(num);
	}

	public string getInputDefault(int i_i)
	{
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return null;
		}
		return this.strInputDefaultAr[i_i];
	}

	private void onFocusedLocal(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int num = int.Parse(i_s);
			this.onFocused(this.strInxList[num]);
		}
	}

	public void onFocused(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int num = this.strInxList.IndexOf(i_s);
			if (num != -1)
			{
				if (this.strInputAr[num] == this.strInputDefaultAr[num])
				{
					this.strInputAr[num] = string.Empty;
				}
				if (this.strInputAr[num] == this.strInputDefaultAr[num])
				{
					this.strInputAr[num] = string.Empty;
				}
				if (this.bPasswordDefaultAr[num])
				{
					this.bPasswordAr[num] = true;
				}
				this.strFocusNowInput = this.strInputAr[num];
				this.evtFocused.DoSomething(this.strInxList[num]);
			}
		}
	}

	private void onFocusedCancelLocal(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int num = int.Parse(i_s);
			this.onFocusedCancel(this.strInxList[num]);
		}
	}

	public void onFocusedCancel(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int num = this.strInxList.IndexOf(i_s);
			if (num != -1)
			{
				if (this.strInputAr[num] == string.Empty && this.bRecoverWhenEmptyAr[num])
				{
					this.strInputAr[num] = this.strInputDefaultAr[num];
				}
				if (this.strInputAr[num] == this.strInputDefaultAr[num] && this.bPasswordDefaultAr[num])
				{
					this.bPasswordAr[num] = false;
				}
				this.evtFocusedCancel.DoSomething(this.strInxList[num]);
			}
		}
	}

	private void checkInput(int i_i)
	{
		string text = string.Empty;
		string input = string.Empty;
		int num = 0;
		while (num < this.strInputAr[i_i].Length)
		{
			input = this.strInputAr[i_i].Substring(num, 1);
			if (this.bCanInputEscapeAr[i_i])
			{
				if (input == "\n" || input == "\r" || input == "\t")
				{
					text += input;
					input = string.Empty;
				}
			}
			if (!(input == string.Empty))
			{
				switch (this.iCanInputModeAr[i_i])
				{
				case 0:
					text += input;
					break;
				case 1:
					if (this.regexUtilitiesEvbetec.validateString(input, 20))
					{
						text += input;
					}
					break;
				case 2:
					if (this.regexUtilitiesEvbetec.validateString(input, 1))
					{
						text += input;
					}
					break;
				case 3:
					if (this.regexUtilitiesEvbetec.validateString(input, 4))
					{
						text += input;
					}
					break;
				}
				num++;
			}
			else
			{
				num++;
			}
		}
		this.strInputAr[i_i] = text;
		if (!this.bCanInputEscapeAr[i_i])
		{
			text = string.Empty;
			foreach (char c in this.strInputAr[i_i])
			{
				if (c != '\n' && c != '\r' && c != '\t')
				{
					text += c.ToString();
				}
			}
			this.strInputAr[i_i] = text;
		}
		if (this.bToLowerAr[i_i])
		{
			this.strInputAr[i_i] = this.regexUtilitiesEvbetec.StringToLower(this.strInputAr[i_i]);
		}
		this.strFocusNowInput = this.strInputAr[i_i];
	}

	public void setCanInput(bool i_b)
	{
		for (int i = 0; i < this.bCanInputAr.Length; i++)
		{
			this.bCanInputAr[i] = i_b;
		}
	}

	public void resetInput()
	{
		for (int i = 0; i < this.strInputAr.Length; i++)
		{
			this.strInputAr[i] = this.strInputDefaultAr[i];
		}
	}

	public void clearFocus()
	{
		this.strFocusNowInx = "FocusTemp";
		this.bFocusTemp = true;
	}

	public void multiplyScalePosition(float i_fW, float i_fH)
	{
		for (int i = 0; i < this.vec2ScaleAr.Length; i++)
		{
			Vector2[] vec2ScaleAr = this.vec2ScaleAr;
			int num = i;
			vec2ScaleAr[num].x = vec2ScaleAr[num].x * i_fW;
			Vector2[] vec2ScaleAr2 = this.vec2ScaleAr;
			int num2 = i;
			vec2ScaleAr2[num2].y = vec2ScaleAr2[num2].y * i_fH;
			Vector2[] vec2PositionAr = this.vec2PositionAr;
			int num3 = i;
			vec2PositionAr[num3].x = vec2PositionAr[num3].x * i_fW;
			Vector2[] vec2PositionAr2 = this.vec2PositionAr;
			int num4 = i;
			vec2PositionAr2[num4].y = vec2PositionAr2[num4].y * i_fH;
		}
	}

	public void multiplyFontSize(float i_fScale)
	{
		if (this.guiSkin)
		{
			if (this.iFontSize < 0)
			{
				this.iFontSize = this.guiSkin.textField.fontSize;
			}
			this.guiSkin.textField.fontSize = (int)((float)this.guiSkin.textField.fontSize * i_fScale);
		}
	}

	private void OnDestroy()
	{
		if (this.guiSkin && this.iFontSize >= 0)
		{
			this.guiSkin.textField.fontSize = this.iFontSize;
		}
	}
}
