/*
 * Draws a set of IMGUI text fields on every OnGUI pass from parallel arrays that share one index,
 * with strInxAr naming each field for the public getters and setters. A field's default text works
 * as a placeholder: focusing clears it, and leaving the field empty puts the default back when
 * bRecoverWhenEmptyAr allows. Password masking is off while the default shows. Each pass compares
 * the focused control with the previous one to raise evtFocused and evtFocusedCancel, and filters
 * edited text through checkInput. A Return key-up raises evtTextFieldEnter. Awake copies the names
 * and password flags, and Start builds the rectangles that OnGUI draws in.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TextFieldEvbetec : MonoBehaviour
{
	public bool bDebug;

	/// <summary>
	/// Validity flags kept for callers; initialize makes a fresh array, which sets every flag back
	/// to false.
	/// </summary>
	private bool[] bIsValidAr;

	public GUISkin guiSkin;

	/// <summary>
	/// Field names; a name's position here is the field's index in the other arrays.
	/// </summary>
	public string[] strInxAr;

	public bool[] bActiveAr;

	public string[] strInputAr;

	public string[] strInputDefaultAr;

	/// <summary>
	/// Longest text each field accepts, passed to the GUI field.
	/// </summary>
	public int[] iCountMaxAr;

	public bool[] bPasswordAr;

	/// <summary>
	/// Inspector password flags copied in Awake; bPasswordAr is switched off and on at runtime so
	/// the default text shows unmasked.
	/// </summary>
	private bool[] bPasswordDefaultAr;

	public bool[] bCanInputAr;

	/// <summary>
	/// Mode 0 keeps any character, 1 letters and Chinese characters (validateString mode 20 = 4 |
	/// 16), 2 digits, and 3 English letters. Any other value drops every character.
	/// </summary>
	public int[] iCanInputModeAr;

	/// <summary>
	/// When set, newline, carriage return and tab pass through checkInput without filtering.
	/// </summary>
	public bool[] bCanInputEscapeAr;

	public bool[] bToLowerAr;

	public Vector2[] vec2PositionAr;

	public Vector2[] vec2ScaleAr;

	private Rect[] rectAr;

	public bool[] bRecoverWhenEmptyAr;

	/// <summary>
	/// Index of a field to refocus whenever no control holds focus; -1 turns this off.
	/// </summary>
	private int iKeepFocusInx = -1;

	/// <summary>
	/// Control focused at the end of the last pass: an index string, FocusTemp or empty.
	/// </summary>
	public string strFocusNowInx = string.Empty;

	/// <summary>
	/// Text as it stood at focus or after the last filtering; checkInput runs only when the field
	/// differs from it.
	/// </summary>
	public string strFocusNowInput = string.Empty;

	/// <summary>
	/// Asks the next OnGUI pass to move focus to a hidden dummy field.
	/// </summary>
	private bool bFocusTemp;

	private List<string> strInxList = new List<string>();

	public EventSenderT<string> evtFocused = new EventSenderT<string>();

	public EventSenderT<string> evtFocusedCancel = new EventSenderT<string>();

	public EventSender evtTextFieldEnter = new EventSender();

	private RegexUtilitiesEvbetec regexUtilitiesEvbetec = new RegexUtilitiesEvbetec();

	private int iLoop;

	/// <summary>
	/// The skin's font size before the first scaling, kept so OnDestroy can put it back on the
	/// shared skin.
	/// </summary>
	private int iFontSize = -1;

	/// <summary>
	/// The password flags are copied before initialize so the inspector values are kept as
	/// defaults.
	/// </summary>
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

	/// <summary>
	/// Resets every text to its default, asks for focus on the dummy field and clears all validity
	/// flags.
	/// </summary>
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

	/// <summary>
	/// x is shifted left and y down by the camera's screen move, and both are offset by this
	/// object's local position. Position (100, 50), screen move (10, 20) and local position (0, 0)
	/// give a rectangle starting at (90, 70), sized by the field's scale.
	/// </summary>
	public void setPosition()
	{
		Vector2 screenMove = CameraEvbetec.getScreenMove();
		int l_iIndex = 0;
		this.rectAr = new Rect[this.strInputAr.Length];
		while (l_iIndex < this.strInputAr.Length)
		{
			this.rectAr[l_iIndex] = new Rect(this.vec2PositionAr[l_iIndex].x - screenMove.x + base.transform.localPosition.x, this.vec2PositionAr[l_iIndex].y + screenMove.y + base.transform.localPosition.y, this.vec2ScaleAr[l_iIndex].x, this.vec2ScaleAr[l_iIndex].y);
			l_iIndex++;
		}
	}

	private void OnGUI()
	{
		// In debug mode the rectangles are rebuilt on every pass, so inspector edits show at once.
		if (this.bDebug)
		{
			this.setPosition();
		}
		GUI.skin = this.guiSkin;
		if (this.bFocusTemp)
		{
			// A zero-sized field far off screen takes focus, which moves focus away from every
			// real field.
			GUI.SetNextControlName("FocusTemp");
			GUI.TextField(new Rect(-9999f, -9999f, 0f, 0f), string.Empty);
			GUI.FocusControl("FocusTemp");
			this.bFocusTemp = false;
		}
		for (this.iLoop = 0; this.iLoop < this.strInputAr.Length; this.iLoop++)
		{
			// The control is named by its index, which the focus code below parses back with
			// int.Parse.
			GUI.SetNextControlName(this.iLoop.ToString());
			if (this.bActiveAr[this.iLoop])
			{
				if (this.bCanInputAr[this.iLoop])
				{
					// Masking applies only when the text differs from the default, so the
					// placeholder stays readable.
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
				// An inactive field is replaced by an off-screen dummy that still carries the
				// index name; if that dummy gets focus, the code below calls clearFocus.
				GUI.TextField(new Rect(-9999f, -9999f, 0f, 0f), string.Empty);
			}
		}
		if (this.strFocusNowInx != string.Empty && this.strFocusNowInx != "FocusTemp")
		{
			int l_iIndex = int.Parse(this.strFocusNowInx);
			// Filters only after an edit since the last check, and never the placeholder or an
			// empty field.
			if (this.strInputAr[l_iIndex] != this.strFocusNowInput && this.strInputAr[l_iIndex] != this.strInputDefaultAr[l_iIndex] && this.strInputAr[l_iIndex] != string.Empty)
			{
				this.checkInput(l_iIndex);
			}
		}
		// On a focus change, the old field gets its cancel handling first if it is active; then
		// the new control is recorded and handled.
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
		// Puts focus back on the kept field whenever nothing is focused.
		if (0 <= this.iKeepFocusInx && this.iKeepFocusInx < this.strInputAr.Length && GUI.GetNameOfFocusedControl() == string.Empty)
		{
			GUI.FocusControl(this.iKeepFocusInx.ToString());
		}
		// The key is matched by its KeyCode name, Return.
		if (Event.current.type == EventType.KeyUp && Event.current.keyCode.ToString() == "Return")
		{
			this.evtTextFieldEnter.DoSomething();
		}
	}

	/// <summary>
	/// The name-based overloads look the name up in strInxList, and when the name is unknown they
	/// do nothing or return false or null.
	/// </summary>
	public void setIsValid(string i_s, bool i_b)
	{
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return;
		}
		this.setIsValid(l_iIndex, i_b);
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
		int l_iIndex = this.strInxList.IndexOf(i_s);
		return l_iIndex != -1 && this.getIsValid(l_iIndex);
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
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return;
		}
		this.setActive(l_iIndex, i_b);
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
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return;
		}
		this.setInput(l_iIndex, i_sInput);
	}

	public void setInput(int i_i, string i_sInput)
	{
		// These index checks use bActiveAr's length, so bActiveAr must be no longer than
		// strInputAr and strInputDefaultAr.
		if (i_i < 0 || i_i >= this.bActiveAr.Length)
		{
			return;
		}
		this.strInputAr[i_i] = i_sInput;
	}

	public string getInput(string i_s)
	{
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return null;
		}
		return this.getInput(l_iIndex);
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
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return;
		}
		this.setInputDefault(l_iIndex, i_sInputDefault);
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
		int l_iIndex = this.strInxList.IndexOf(i_s);
		if (l_iIndex == -1)
		{
			return null;
		}
		return this.getInputDefault(l_iIndex);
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
			int l_iIndex = int.Parse(i_s);
			this.onFocused(this.strInxList[l_iIndex]);
		}
	}

	/// <summary>
	/// Clears the placeholder, turns masking back on for password fields, records the text for
	/// change detection and raises evtFocused with the field's name.
	/// </summary>
	public void onFocused(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int l_iIndex = this.strInxList.IndexOf(i_s);
			if (l_iIndex != -1)
			{
				if (this.strInputAr[l_iIndex] == this.strInputDefaultAr[l_iIndex])
				{
					this.strInputAr[l_iIndex] = string.Empty;
				}
				if (this.strInputAr[l_iIndex] == this.strInputDefaultAr[l_iIndex])
				{
					this.strInputAr[l_iIndex] = string.Empty;
				}
				if (this.bPasswordDefaultAr[l_iIndex])
				{
					this.bPasswordAr[l_iIndex] = true;
				}
				this.strFocusNowInput = this.strInputAr[l_iIndex];
				this.evtFocused.DoSomething(this.strInxList[l_iIndex]);
			}
		}
	}

	private void onFocusedCancelLocal(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int l_iIndex = int.Parse(i_s);
			this.onFocusedCancel(this.strInxList[l_iIndex]);
		}
	}

	/// <summary>
	/// Restores the default when the field is left empty and bRecoverWhenEmptyAr allows it, and
	/// unmasks a password field showing its default. It then raises evtFocusedCancel with the name.
	/// </summary>
	public void onFocusedCancel(string i_s)
	{
		if (i_s != string.Empty && i_s != "FocusTemp")
		{
			int l_iIndex = this.strInxList.IndexOf(i_s);
			if (l_iIndex != -1)
			{
				if (this.strInputAr[l_iIndex] == string.Empty && this.bRecoverWhenEmptyAr[l_iIndex])
				{
					this.strInputAr[l_iIndex] = this.strInputDefaultAr[l_iIndex];
				}
				if (this.strInputAr[l_iIndex] == this.strInputDefaultAr[l_iIndex] && this.bPasswordDefaultAr[l_iIndex])
				{
					this.bPasswordAr[l_iIndex] = false;
				}
				this.evtFocusedCancel.DoSomething(this.strInxList[l_iIndex]);
			}
		}
	}

	/// <summary>
	/// Rebuilds the text one character at a time through the field's mode, then strips control
	/// characters when escapes are off and lowercases when bToLowerAr asks. With mode 2 and escapes
	/// off, a, 1, newline, 2 gives 12, because a and the newline fail the digit check.
	/// </summary>
	private void checkInput(int i_i)
	{
		string text = string.Empty;
		string input = string.Empty;
		int l_iChar = 0;
		while (l_iChar < this.strInputAr[i_i].Length)
		{
			input = this.strInputAr[i_i].Substring(l_iChar, 1);
			if (this.bCanInputEscapeAr[i_i])
			{
				// Allowed control characters are appended here and skip the mode filter.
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
				l_iChar++;
			}
			else
			{
				l_iChar++;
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

	/// <summary>
	/// Because strFocusNowInx becomes FocusTemp here, the next pass raises no evtFocusedCancel for
	/// the field that had focus.
	/// </summary>
	public void clearFocus()
	{
		this.strFocusNowInx = "FocusTemp";
		this.bFocusTemp = true;
	}

	/// <summary>
	/// Scales the stored positions and sizes only; the rectangles change at the next setPosition.
	/// Calls compound: (100, 50) scaled by (2, 0.5) becomes (200, 25).
	/// </summary>
	public void multiplyScalePosition(float i_fW, float i_fH)
	{
		for (int i = 0; i < this.vec2ScaleAr.Length; i++)
		{
			this.vec2ScaleAr[i].x = this.vec2ScaleAr[i].x * i_fW;
			this.vec2ScaleAr[i].y = this.vec2ScaleAr[i].y * i_fH;
			this.vec2PositionAr[i].x = this.vec2PositionAr[i].x * i_fW;
			this.vec2PositionAr[i].y = this.vec2PositionAr[i].y * i_fH;
		}
	}

	/// <summary>
	/// Scales the skin's current size, so calls compound and the result is truncated: 14 times 1.5
	/// gives 21. The first call saves the original size.
	/// </summary>
	public void multiplyFontSize(float i_fScale)
	{
		if (this.guiSkin)
		{
			if (this.iFontSize < 0)
			{
				this.iFontSize = this.guiSkin.textField.fontSize;
			}
			this.guiSkin.textField.fontSize = (int)(this.guiSkin.textField.fontSize * i_fScale);
		}
	}

	/// <summary>
	/// Returns the shared skin to its saved size; an iFontSize of -1 means this component did not
	/// scale it.
	/// </summary>
	private void OnDestroy()
	{
		if (this.guiSkin && this.iFontSize >= 0)
		{
			this.guiSkin.textField.fontSize = this.iFontSize;
		}
	}
}
