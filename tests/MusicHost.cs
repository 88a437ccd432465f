// Helpers for the music book's players: the book folder (1_ES_ES), tiny media files, a notebook sheet, a book button.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

public abstract class MusicHost : TestHost
{
    protected readonly string book;

    /// <summary>
    /// The folder name pairs the user age and language set just above, so every file these helpers
    /// write lands in that book.
    /// </summary>
    protected MusicHost()
    {
        GameState.Instance.ActiveUserAge = 1;
        GameState.Instance.ActiveUserLanguaje = "ES_ES";
        book = Path.Combine(dataPath, "1_ES_ES");
        Directory.CreateDirectory(book);
    }

    /// <summary>A grey PNG of width x 1 pixels.</summary>
    protected void Png(string name, int width = 1)
    {
        var raw = new MemoryStream();
        // Disposing the zlib stream writes its trailer, and leaveOpen keeps raw usable afterwards.
        // The row is a filter byte 0 followed by width samples.
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) z.Write(new byte[width + 1]);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        // Width fits in one byte, so it must be 1 to 255. Height is 1, bit depth 8 and colour type
        // 0 (greyscale), with no interlace.
        Chunk(png, "IHDR", new byte[] { 0, 0, 0, (byte)width, 0, 0, 0, 1, 8, 0, 0, 0, 0 });
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        File.WriteAllBytes(Path.Combine(book, name), png.ToArray());
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] body = new byte[4 + data.Length];
        System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
        data.CopyTo(body, 4);
        uint crc = ~0u;
        // Bitwise reflected CRC-32. The negated low bit is an all-ones mask when that bit is set,
        // so the polynomial is applied only then.
        foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1)); }
        // The length counts data only. The CRC covers type and data, not the length.
        s.Write(Be((uint)data.Length)); s.Write(body); s.Write(Be(~crc));
    }
    static byte[] Be(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

    /// <summary>A silent WAV (8-bit mono at 100 Hz) of the given length.</summary>
    protected void Wav(string name, int seconds)
    {
        // At 100 samples per second and one byte per sample, 4 seconds is 400 data bytes. The RIFF
        // size 36 + size is the file length minus 8.
        int size = seconds * 100;
        var w = new BinaryWriter(File.Create(Path.Combine(book, name)));
        // Char arrays are written as raw bytes, while BinaryWriter.Write(string) would add a
        // length prefix.
        w.Write("RIFF".ToCharArray()); w.Write(36 + size); w.Write("WAVEfmt ".ToCharArray());
        // fmt fields in order: chunk size 16, PCM, 1 channel, 100 Hz, 100 bytes/s, block align 1,
        // 8 bits.
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(100); w.Write(100); w.Write((short)1); w.Write((short)8);
        w.Write("data".ToCharArray()); w.Write(size); w.Write(new byte[size]);
        w.Close();
    }

    /// <summary>Notebook C1 with the sheet C1F2 of the given type, as NotebooksController reads them.</summary>
    protected void Sheet(string type)
    {
        Directory.CreateDirectory(Path.Combine(book, "C1/C1F2"));
        File.WriteAllText(Path.Combine(book, "C1/C1.plist"), "<plist version=\"1.0\"><dict/></plist>");
        File.WriteAllText(Path.Combine(book, "C1/C1F2/C1F2.plist"),
            "<plist version=\"1.0\"><dict><key>Cabecera</key><dict><key>Tipo</key><string>" + type + "</string></dict></dict></plist>");
    }

    /// <summary>A button of the book page for an entry of ejercicios.json, tapped (its onClick calls clickSong).</summary>
    protected T Open<T>(string entry) where T : Component
    {
        var button = Make<CancipnPaginasPlaceholderScript>("btn");
        button.tipoActividad = Make<RawImage>("tipo", button.gameObject);
        button.update((IDictionary)MiniJSON.Json.Deserialize(entry));
        // The frame lets the opened player start before it is looked up.
        button.clickSong();
        Player.Frame();
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
