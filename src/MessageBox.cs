/*
 * A single on-screen message window reached through static calls. Awake stores the scene instance
 * and hides it, so Show, Hide and IsVisible depend on Awake having run. ShowNow stores the yes/no
 * mode and the callback, shows either the close button or one of two yes/no button pairs, sets the
 * text and asks the text object to re-break its lines. The button handlers pass true or false to
 * the callback but do not hide the window themselves.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class MessageBox : MonoBehaviour {
	
	// IMOPORTANT! Editor Option. Objects to hide to get better render on screenshot. No neccessery in game!
	public GameObject[] hideUI;
	
	public TextMesh text;
	public GameObject buttonClose;
	public GameObject buttonYes;
	public GameObject buttonNo;
	public GameObject buttonYesR;	// r-replaced buttons
	public GameObject buttonNoR;

	/// <summary>
	/// These flags are set on each ShowNow call and decide which set of buttons is visible.
	/// </summary>
	protected bool yesno;
	protected bool yesnoreplaced;
	/// <summary>
	/// Called with one bool argument; when it is null, the buttons do nothing.
	/// </summary>
	protected ICallable callback;
	
	
	[NonSerialized] private static MessageBox instance;
	
	public virtual void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}
	
	public virtual void ShowNow(string t){
		ShowNow (t, false, false, null);
	}
	
	// yesno - true: window with 2 buttons
	// yesnoreplace - swap buttons
	// callback - scirpting function to call: function(bool): true-yes, false-no
	public virtual void ShowNow(string t, bool _yesno, bool _yesnoreplaced, ICallable _callback){
		yesno = _yesno;
		yesnoreplaced = _yesnoreplaced;
		callback = _callback;
		gameObject.SetActive(true);
		
		if(buttonClose)
			buttonClose.SetActive(!yesno);
		if(buttonYes)
			buttonYes.SetActive(yesno && !yesnoreplaced);
		if(buttonNo)
			buttonNo.SetActive(yesno && !yesnoreplaced);
		if(buttonYesR)
			buttonYesR.SetActive(yesno && yesnoreplaced);
		if(buttonNoR)
			buttonNoR.SetActive(yesno && yesnoreplaced);
		
		
		
		
		text.text = t;
		// SendMessage with default options logs an error if nothing on the text object handles
		// BreakNow.
		text.gameObject.SendMessage("BreakNow");
	}
	
	
	public static void Show(string t){
		Show (t, false, false, null);
	}
	
	public static void Show(string t, bool _yesno, bool _yesnoreplaced, ICallable _callback){
		instance.ShowNow(t, _yesno, _yesnoreplaced, _callback);
	}
	
	/// <summary>
	/// The string argument is ignored.
	/// </summary>
	public static void Hide(string t){
		instance.gameObject.SetActive(false);
	}
	
	
	public static bool IsVisible(){
		return instance.gameObject.activeSelf;
	}
	
	// --- buttons ---
	
	public virtual void OnClickClose () {
		// Close sends the callback the same true value as Yes.
		if(callback!=null)
			callback.Call(new object[]{true});
	}

	public virtual void OnClickYes () {
		if(callback!=null)
			callback.Call(new object[]{true});
	}

	public virtual void OnClickNo () {
		if(callback!=null)
			callback.Call(new object[]{false});
	}
	
	
}
