/*
 * Swaps text-window strings for entries from two embedded line tables, and can dump those strings
 * to a file. GettranslateCN loads JP.txt and CN.txt once. It then returns the CN line at the index
 * where the JP line equals the input exactly. textinit applies that lookup in place to every data
 * object reachable from the window. textget writes each object's text to out.txt, one line per
 * object. Both methods keep the first window they receive in textwindow and ignore later ones.
 */
using System;
using System.IO;
using UnityEngine;
using System.Reflection;
using EscapeSystem.TextDataAsset;
using UI;



[AddComponentMenu("NGUI/Internal/AAFQMenu")]
public class AAFQMenu : MonoBehaviour
{
	public static AAFQMenu mInstance;

	public static bool mRayDebug;

	public static bool debugRaycast{
		get{
			return mRayDebug;
		}
		set{
			mRayDebug = value;
			// Turning the flag on creates the persistent singleton object only while playing; in
			// edit mode just the flag changes.
			if (value && Application.isPlaying)
				CreateInstance();
		}
	}
	public static Rect windowRect ;
	
	public static void CreateInstance ()
	{
		if (mInstance == null)
		{
			GameObject go = new GameObject("_NGUI FQMenu");
			mInstance = go.AddComponent<AAFQMenu>();
			DontDestroyOnLoad(go);
		}
	}
public static Font arialfont;
	
	public static void changefont(UILabel label)
	{
		if(arialfont==null){
			arialfont=new Font(new string[]{"Arial"}, 1);
		}
		if(label.font!=null)
		{
			
			label.font=null;
		}
		label.trueTypeFont=arialfont;
	}
	
	public static void LogString(string text)
	{
		Debug.Log(text);
	}
	
	// Use this for initialization
	public void Start ()
	{

	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void OnGUI ()
	{
	}
	public static UI.UITextWindow textwindow;
	
	public static void textget(UI.UITextWindow window) {
		
		if (debugRaycast==false)
			debugRaycast =true;
		if(textwindow==null)
			textwindow=window;
		// FileMode.Create overwrites any earlier dump. Newlines are written as the [n] marker,
		// which GettranslateCN turns back into newlines on load.
		string path =Application.persistentDataPath+"/out.txt";
		System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
		System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
		foreach (EscapeSystem.TextDataAsset.LevelData leveldata in textwindow.GetData.GetLevelList)
		{
			foreach (EscapeSystem.TextDataAsset.TextData textdata in leveldata.textdatas )
			{
				foreach (EscapeSystem.TextDataAsset.DataObj dataobj in textdata.dataobjs)
				{
sw.WriteLine(dataobj.text.Replace("\n","[n]"));
				}
			}
		}
sw.Close();
fs.Close();  
	}


public static bool TextLoadOk;
public static string[] JP_UI;
public static string[] CN_UI;

public static string GettranslateCN(string txt){

if(txt==string.Empty) return txt;
if(!TextLoadOk) {

	 // Entries are split on CRLF only. CN.txt needs at least as many lines as JP.txt, because both
	 // arrays are read with JP_UI's index.
	 using (StreamReader jp = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("JP.txt"))) JP_UI =jp.ReadToEnd().Split(new string[]{"\r\n"}, System.StringSplitOptions.None);
	 using (StreamReader cn = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("CN.txt"))) CN_UI =cn.ReadToEnd().Split(new string[]{"\r\n"}, System.StringSplitOptions.None);

for(int i=0;i<JP_UI.Length;i++)
{
JP_UI[i]= JP_UI[i].Replace("[r]","\r").Replace("[n]","\n");
CN_UI[i]= CN_UI[i].Replace("[r]","\r").Replace("[n]","\n");
}

TextLoadOk=true;
}
for(int i=0;i<JP_UI.Length;i++)
{
// The first exact match with a non-empty CN entry wins. If JP_UI[2] and JP_UI[5] both equal txt
// and CN_UI[2] is empty, CN_UI[5] is returned. With no usable match, txt comes back unchanged.
if(JP_UI[i]==txt && CN_UI[i]!="")
{
	return CN_UI[i];
			}
}
return txt;
}

	public static void textinit(UI.UITextWindow window) {
		
		if(textwindow==null)
			textwindow=window;
		foreach (EscapeSystem.TextDataAsset.LevelData leveldata in textwindow.GetData.GetLevelList)
		{
			foreach (EscapeSystem.TextDataAsset.TextData textdata in leveldata.textdatas )
			{
				foreach (EscapeSystem.TextDataAsset.DataObj dataobj in textdata.dataobjs)
				{
					dataobj.text=GettranslateCN(dataobj.text);
				}
			}
		}
	}
}
