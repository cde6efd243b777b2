using System.Text;

namespace SybeNixSetupHelperLibrary.Helper;

/// <summary>
/// A Windows shortcut (.lnk), written in the Shell Link Binary File Format (MS-SHLLINK).
/// </summary>
public class ShellLink
{
    private const uint HasLinkInfo = 0x2;
    private const uint HasWorkingDir = 0x10;
    private const uint HasArguments = 0x20;
    private const uint HasIconLocation = 0x40;
    private const uint IsUnicode = 0x80;

    private static readonly Guid LinkClsid = new("00021401-0000-0000-C000-000000000046");

    public string Target { get; set; } = string.Empty;

    public string Arguments { get; set; } = string.Empty;

    public string IconPath { get; set; } = string.Empty;

    public int IconIndex { get; set; }

    public string WorkingDirectory { get; set; } = string.Empty;

    /// <summary>
    /// Write the shortcut file.
    /// </summary>
    /// <param name="filePath">path of the .lnk file</param>
    public void Save(string filePath)
    {
        using var writer = new BinaryWriter(File.Create(filePath));

        // ShellLinkHeader, 76 bytes.
        writer.Write(0x4C);
        writer.Write(LinkClsid.ToByteArray());
        writer.Write(HasLinkInfo | HasWorkingDir | HasArguments | HasIconLocation | IsUnicode);
        writer.Write(0); // file attributes
        writer.Write(new byte[24]); // creation, access and write times
        writer.Write(0); // file size
        writer.Write(IconIndex);
        writer.Write(1); // show command: normal
        writer.Write(new byte[12]); // hot key, reserved

        // LinkInfo: VolumeID and LocalBasePath, then an empty CommonPathSuffix.
        byte[] basePath = Encoding.Default.GetBytes(Target);
        const int headerSize = 0x1C;
        const int volumeIdSize = 0x11;
        int basePathOffset = headerSize + volumeIdSize;
        int suffixOffset = basePathOffset + basePath.Length + 1;
        writer.Write(suffixOffset + 1);
        writer.Write(headerSize);
        writer.Write(1); // VolumeIDAndLocalBasePath
        writer.Write(headerSize);
        writer.Write(basePathOffset);
        writer.Write(0); // no CommonNetworkRelativeLink
        writer.Write(suffixOffset);
        writer.Write(volumeIdSize);
        writer.Write(3); // drive type: fixed
        writer.Write(0); // serial number
        writer.Write(0x10); // label offset
        writer.Write((byte)0); // empty label
        writer.Write(basePath);
        writer.Write((byte)0);
        writer.Write((byte)0); // empty suffix

        // StringData.
        writeString(writer, WorkingDirectory);
        writeString(writer, Arguments);
        writeString(writer, IconPath);

        writer.Write(0); // terminal block
    }

    private static void writeString(BinaryWriter writer, string text)
    {
        writer.Write((ushort)text.Length);
        writer.Write(Encoding.Unicode.GetBytes(text));
    }
}
