// Stand-in for UniClipboard (the system clipboard for Unity): the text is kept in memory.
public static class UniClipboard
{
    static string _text = "";

    public static void SetText(string str) => _text = str ?? "";
}
