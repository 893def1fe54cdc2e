// Writes the blank placeholder art of the forms: src/images/*.ico and the .resx of each form
// with a blank 16x16 icon; FormMap.resx also gets imageList1.ImageStream with two blank 16x16
// images, in the stream format that Mono's ImageListStreamer reads (Mono's ResXResourceWriter
// cannot write one). Run from the repository root:
//   mcs -r:System.Windows.Forms.dll tools/MakeResources.cs -out:/tmp/mk.exe && mono /tmp/mk.exe
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

static class MakeResources
{
    static void Main()
    {
        byte[] icon = Icon();
        foreach (string name in new[] { "folder", "ade", "file", "url", "variant", "svod", "other" })
            File.WriteAllBytes("src/images/" + name + ".ico", icon);
        string iconData = Data("$this.Icon", "type=\"System.Drawing.Icon, System.Drawing\" mimetype=\"application/x-microsoft.net.object.bytearray.base64\"", icon);
        foreach (string form in new[] { "FormMain", "FormMenu", "FormAddBase", "FormAddReport", "FormDocFields" })
            Resx(form, iconData);
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        formatter.Serialize(stream, new Streamer { Data = ImageStream() });
        Resx("FormMap", Data("imageList1.ImageStream", "mimetype=\"application/x-microsoft.net.object.binary.base64\"", stream.ToArray()) + iconData);
    }

    /// <summary>Serialized as System.Windows.Forms.ImageListStreamer with its one member, Data.</summary>
    [Serializable]
    class Streamer : ISerializable
    {
        public byte[] Data;
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AssemblyName = "System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
            info.FullTypeName = "System.Windows.Forms.ImageListStreamer";
            info.AddValue("Data", Data);
        }
    }

    static void Resx(string form, string data)
    {
        const string reader = "System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        const string writer = "System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        File.WriteAllText("src/" + form + ".resx", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n"
            + "  <resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader>\n"
            + "  <resheader name=\"version\"><value>2.0</value></resheader>\n"
            + "  <resheader name=\"reader\"><value>" + reader + "</value></resheader>\n"
            + "  <resheader name=\"writer\"><value>" + writer + "</value></resheader>\n"
            + data + "</root>\n");
    }

    static string Data(string name, string attributes, byte[] bytes)
    {
        return "  <data name=\"" + name + "\" " + attributes + ">\n    <value>" + Convert.ToBase64String(bytes) + "</value>\n  </data>\n";
    }

    /// <summary>A 16x16 32-bit icon, white and transparent.</summary>
    static byte[] Icon()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        int dibSize = 40 + 16 * 16 * 4 + 16 * 4;
        w.Write((short)0); w.Write((short)1); w.Write((short)1);
        w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0);
        w.Write((short)1); w.Write((short)32); w.Write(dibSize); w.Write(22);
        DibHeader(w, 16, 32, 0);
        for (int i = 0; i < 16 * 16; i++) w.Write(0x00FFFFFF);
        for (int i = 0; i < 16; i++) w.Write(-1);
        return ms.ToArray();
    }

    /// <summary>
    /// "MSFt" and then the image list, run-length coded as (count, byte) pairs: the list header
    /// (28 bytes) and one 32x16 bitmap holding the two images side by side, with no mask.
    /// </summary>
    static byte[] ImageStream()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write((byte)'I'); w.Write((byte)'L'); w.Write((short)0x101);
        w.Write((short)2); w.Write((short)2); w.Write((short)2);
        w.Write((short)16); w.Write((short)16); w.Write(-1); w.Write((short)0);
        for (int i = 0; i < 4; i++) w.Write((short)-1);
        int pixels = 32 * 16 * 4;
        w.Write((byte)'B'); w.Write((byte)'M'); w.Write(14 + 40 + pixels); w.Write(0); w.Write(14 + 40);
        DibHeader(w, 32, 16, 0);
        for (int i = 0; i < 32 * 16; i++) w.Write(-1);
        byte[] list = ms.ToArray();
        MemoryStream coded = new MemoryStream();
        coded.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
        for (int i = 0; i < list.Length; )
        {
            int run = 1;
            while (run < 255 && i + run < list.Length && list[i + run] == list[i]) run++;
            coded.WriteByte((byte)run);
            coded.WriteByte(list[i]);
            i += run;
        }
        return coded.ToArray();
    }

    static void DibHeader(BinaryWriter w, int width, int height, int imageSize)
    {
        w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)32);
        w.Write(0); w.Write(imageSize); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
    }
}
