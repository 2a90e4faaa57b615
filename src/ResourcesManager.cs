/*
 * Loads atlases, atlas textures and other assets from Resources. Assets loaded through LoadAsset
 * stay in a static cache keyed by path for as long as the app runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesManager {

	private static Dictionary<string, System.Object> m_cachedAsset = new Dictionary<string, System.Object>();

    public static void LoadAtlasTexture()
    {
        // Loads the UI atlas texture for every language type except OutOfIndex, with the
        // lowercased enum name in the path.
        foreach (LangPack.LangType type in System.Enum.GetValues(typeof(LangPack.LangType)))
        {
            if (type == LangPack.LangType.OutOfIndex)
            {
                continue;
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Atlas/Atlas/UI_");
            sb.Append(type.ToString().ToLower());

            if (LangPack.langType == type)
            {
                Util.LoadTexture(sb.ToString(), sb.ToString());
            }
            else 
            {
                Util.LoadTexture(sb.ToString(), sb.ToString());
            }
        }
    }

    public static UIAtlas LoadAtlas(string atlasName, string atlasType)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendFormat("Atlas/{0}/{1}", atlasName, atlasType);
        return Resources.Load(sb.ToString(), typeof(UIAtlas)) as UIAtlas;
    }

    public static void UnloadAtlas(UIAtlas atlas)
    {
        Resources.UnloadAsset(atlas);
    }

	public static Dictionary<string, System.Object> cachedAsset
	{
		get{ return m_cachedAsset; }
	}

	public static T LoadAsset<T>(string path) {
		// Backslashes become slashes, so both spellings of a path share one cache entry.
		string realPath = path.Replace ('\\', '/');
		System.Object target = null;

		//캐싱된 오브젝트인지 확인
		if (m_cachedAsset.ContainsKey(realPath) && m_cachedAsset[realPath] != null) {
			target = m_cachedAsset[realPath];

		} else {
			target = Resources.Load(realPath, typeof(T));
			if (target != null) {
				if (!m_cachedAsset.ContainsKey(realPath)) {
					m_cachedAsset.Add(realPath, target);
				} else {
					m_cachedAsset[realPath] = target;
				}
			}
		}
		
		return (T)target;
	}
}
