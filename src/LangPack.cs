using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Static string table read from the tab-separated Resources asset "Language". Row 0 is the header,
/// with a "Key" column and one column per language code.
/// </summary>
public static class LangPack {
	
	public enum LangType
	{
		KOR,
		ENG,
		SPA,
		POR,
		JPN,
		CHA,
		OutOfIndex,
	}
	
	//Language.txt 파일 읽을 형식
	private static TextReader _reader = null;
	
	//언어 테이블 헤더들
	private static string[] _Header = null;
	
	//각국가의 폰트이름
	private static Dictionary<string, string> _fontNames = new Dictionary<string, string>{ {"KOR", "BM-JUA"}, {"ENG", "Curse Casual"}, {"SPA", "Curse Casual"}, {"POR", "Curse Casual"}, {"JPN", "NotoSans-Regular"}, {"CHA", "NotoSans-Regular"} };
	
	//각국가의 폰트
	private static Dictionary<string, Font> mFonts = new Dictionary<string, Font>();
	
	public static LangType langType
	{
		// Read from PlayerPrefsManager on every access, so a change takes effect at once.
		get{return (LangType)PlayerPrefsManager.GetLang();}
	}
	
	public static Dictionary<string, Font> fonts
	{
		get{return mFonts;}
	}
	
	public static void LoadFile(string path)
	{
		TextAsset textAsset = Resources.Load( path, typeof(TextAsset) ) as TextAsset;
		if(textAsset != null)
		{
			_reader = new StringReader(textAsset.text);
		}
		
		// 만일 파일이 없으면
		if(_reader == null)
		{
			Debug.LogError( "File not found or not readable" );
			return;
		}
		
		int lineCount = 0;
		
		// 첫번째 줄은 설명이 들어있다. 두번째 줄부터 진짜 데이타가 나온다
		string inputLine = _reader.ReadLine();
		
		while(inputLine != null)
		{
			string[] inputData = inputLine.Split('\t');
			
			if(inputData.Length<= 0)
				continue;
			
			ParseData(inputData, lineCount);
			
			// 다음 라인읽기
			inputLine = _reader.ReadLine();
			
			++lineCount;
		}
		
		// Nulled after use so a later missing asset is caught by the null check above.
		_reader.Dispose(); 
		_reader = null;
	}
	
	
	/// <summary>
	/// 인자로 받은 언어로 다국어 테이블 변경 및 해당 UI 업데이트
	/// </summary>
	/// <param name="langType"></param>
	public static void ChangeLangType(LangType langType)
	{
		PlayerPrefsManager.SetLangType( (int)langType );
		
		LoadTable();
		
		UIRoot.Broadcast("OnChangeLang");
		for(int i=0; i<UIRoot.list.Count; ++i) {
			LangPackUI[] langUIs = UIRoot.list[i].transform.GetComponentsInChildren<LangPackUI>(true);
			for(int j=0; j<langUIs.Length; ++j) {
				// LangPackUIs the broadcast above can't reach (inactive in the hierarchy) are updated
				// directly.
				if(!langUIs[j].gameObject.activeInHierarchy)
					langUIs[j].OnChangeLang();
			}
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 한국어 <--> 영어 토글 후 해당 UI 업데이트
	/// </summary>
	public static void ChangeLangType()
	{
		PlayerPrefsManager.ToggleLang();
		
		LoadTable();
		
		UIRoot.Broadcast("OnChangeLang");
		for(int i=0; i<UIRoot.list.Count; ++i) {
			LangPackUI[] langUIs = UIRoot.list[i].transform.GetComponentsInChildren<LangPackUI>(true);
			for(int j=0; j<langUIs.Length; ++j) {
				if(!langUIs[j].gameObject.activeInHierarchy)
					langUIs[j].OnChangeLang();
			}
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 다국어 테이블 데이터 라인별로 처리
	/// </summary>
	/// <param name="inputData"></param>
	/// <param name="lineCount"></param>
	/// <returns></returns>
	public static bool ParseData(string[] inputData, int lineCount)
	{
		// 첫 라인은 변수 스트링이다.
		if(lineCount == 0)
		{
			// Kept so Parse can map columns to "Key" and the language.
			_Header = inputData;
			return true;
		}
	
		// 각 라인의 첫 항목은 키 값이다.
		if(!VarifyKey(inputData[0]))
		{
			return false;
		}
		
		// 줄단위 파싱 시작
		Parse(inputData);
				
		return true;
	}
	
	/// <summary>
	/// 현재 설정된 언어로 테이블 로드
	/// </summary>
	public static void LoadTable()
	{
		// mLanguage also picks the font in GetFont. Until this runs, GetFont returns null.
		mLanguage = ((LangType)PlayerPrefsManager.GetLang()).ToString();
		LoadTable(mLanguage);
	}
	
	public static void LoadFont()
	{
		mFonts.Clear();
		
		foreach(KeyValuePair<string, string> item in _fontNames) {
			Font font = (Font)Resources.Load(item.Value, typeof(Font));
			if(font != null) {
				mFonts.Add(item.Key, font);
			}
		}
	}
	
	public static bool isLoadTable = false;
	public static void LoadTable(string language)
	{
		// Fonts are loaded only on the first table load.
		if(!isLoadTable)
			LoadFont();
		
		mLanguage = language;
		// Cleared before reloading. With duplicate keys, the first row wins.
		mDictionary.Clear();
		
		LoadFile( "Language" );
		
		// The header is used only while parsing.
		_Header = null;
		isLoadTable = true;
	}
	
	public static void Parse(string[] inputData)
	{
		// 길이가 작으면 요구되는 길이보다 짧은 길이를 가진다.
		if(inputData.Length < _Header.Length)
			return;
		
		string keyValue = string.Empty;
		string langValue = string.Empty;
		for(int i=0; i<_Header.Length; ++i) 
		{
			// 만일 인덱스 키워드 ID 값이면
			if(_Header[i] == "Key") {
				keyValue = inputData[i];
			} else if(_Header[i] == mLanguage.ToUpper()) {
				langValue = inputData[i];
				// Turns a literal backslash-n from the file into a newline.
				langValue = langValue.Replace(@"\n", "\n");
			}
		}
		
		if(!mDictionary.ContainsKey(keyValue))
			mDictionary.Add(keyValue, langValue);
	}
	
	public static bool VarifyKey(string keyValue)
	{
		return keyValue != null && keyValue != string.Empty;
	}
	
	
	
	
	private static Dictionary<string, string> mDictionary = new Dictionary<string, string>(); 
	public static Dictionary<string, string> dictionary
	{
		set 
		{
			// A non-null table counts as loaded, and no file is read.
			isLoadTable = value != null;
			mDictionary = value;
		}
		get
		{
			if(!isLoadTable) LoadTable();
			
			return mDictionary;
		}
	}
	
	/// <summary>
	/// 인자로 받은 key 값에 대한 언어팩 파일의 value 값을 가져옴
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public static string Get(string key)
	{
		if(!isLoadTable)
			LoadTable();
		
		string value;
		if(mDictionary.TryGetValue(key, out value)) {
			return Util.GetUTF16Encoding(value);
		} else {
			// A missing key returns the key itself, so the text stays visible.
			return key;
		}
	}
	
	public static bool ContainsKey(string key)
	{
		// Unlike Get, this does not load the table first.
		return mDictionary.ContainsKey(key);
	}
	
	static string mLanguage = string.Empty;
	public static Font GetFont()
	{
		Font font = null;
		if(mFonts.TryGetValue(mLanguage, out font))
			return font;
		
		return font;
	}
}
