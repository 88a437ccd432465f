// Stand-in of the Paroxe PDF renderer: documents are opened and their pages counted for real; the renderer is not rebuilt, a rendered page is a blank white texture of the asked size.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Paroxe { internal static class NamespaceMarker { } }

namespace Paroxe.PdfRenderer
{
    public class PDFDocument
    {
        readonly int pageCount;

        /// <summary>Opens the file and counts its pages (the password is not needed for that: page dictionaries are not encrypted).</summary>
        public PDFDocument(string filePath, string password)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;
            string text = Encoding.Latin1.GetString(File.ReadAllBytes(filePath));
            if (!text.StartsWith("%PDF")) return;
            pageCount = CountPages(text);
        }

        public int GetPageCount() { return pageCount; }
        public PDFPage GetPage(int index) { return new PDFPage(); }

        /// <summary>Distinct objects of /Type /Page (a later revision of an object counts once); failing that, the largest /Count of a /Pages node.</summary>
        static int CountPages(string text)
        {
            var pages = new HashSet<string>();
            foreach (Match m in Regex.Matches(text, @"(\d+)\s+(\d+)\s+obj\b(.*?)\bendobj", RegexOptions.Singleline))
                if (Regex.IsMatch(m.Groups[3].Value, @"/Type\s*/Page(?![A-Za-z0-9])")) pages.Add(m.Groups[1].Value + " " + m.Groups[2].Value);
            if (pages.Count > 0) return pages.Count;
            int count = 0;
            foreach (Match m in Regex.Matches(text, @"/Type\s*/Pages\b[^>]*?/Count\s+(\d+)|/Count\s+(\d+)[^>]*?/Type\s*/Pages\b"))
                count = System.Math.Max(count, int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value));
            return count;
        }
    }

    /// <summary>A page asked of a document; the blank renderer needs nothing from it.</summary>
    public class PDFPage { }

    public class PDFRenderer
    {
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height)
        {
            var tex = new Texture2D(width, height);
            var white = new Color[width * height];
            for (int i = 0; i < white.Length; i++) white[i] = Color.white;
            tex.SetPixels(white);
            tex.Apply();
            return tex;
        }
    }
}
