// Stand-in for the NativeShare Unity plugin: Share() prints what would go to the system share sheet.
using System;
using System.Collections.Generic;

public class NativeShare
{
    private string subject = string.Empty;
    private string title = string.Empty;
    private string text = string.Empty;
    private readonly List<string> files = new List<string>();

    public NativeShare SetSubject(string subject) { this.subject = subject ?? string.Empty; return this; }
    public NativeShare SetTitle(string title) { this.title = title ?? string.Empty; return this; }
    public NativeShare SetText(string text) { this.text = text ?? string.Empty; return this; }

    public NativeShare AddFile(string filePath, string mime = null)
    {
        if (!string.IsNullOrEmpty(filePath))
            files.Add(mime == null ? filePath : filePath + " (" + mime + ")");
        return this;
    }

    public void Share()
    {
        Console.WriteLine("[Share] subject: " + subject);
        Console.WriteLine("[Share] title: " + title);
        Console.WriteLine("[Share] text: " + text);
        foreach (string file in files)
            Console.WriteLine("[Share] file: " + file);
    }
}
