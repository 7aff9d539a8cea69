using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.TextCore.LowLevel;

/// <summary>
/// The fonts listed in Data/font, made into TextMeshPro font assets from the fonts under
/// Resources/Fonts and kept by key.
/// </summary>
public class FontManager
{
    public static readonly FontManager instance = new FontManager();

    public Dictionary<string, TMP_FontAsset> m_fonts = new Dictionary<string, TMP_FontAsset>();

    public void AddFont(string key, string fontName, int samplingPointSize, int atlasPadding, int atlasWidth, int atlasHeight)
    {
        Font font = Resources.Load<Font>("Fonts/" + fontName);
        if (font == null)
        {
            Debug.LogError("font not found: " + fontName);
            return;
        }
        m_fonts[key] = TMP_FontAsset.CreateFontAsset(font, samplingPointSize, atlasPadding, GlyphRenderMode.SDFAA, atlasWidth, atlasHeight);
    }
}
