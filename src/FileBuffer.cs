/*
 * Walks a string line by line using a cursor that only moves forward; callers call ReadLine
 * repeatedly until EOF returns true.
 */
using UnityEngine;

class FileBuffer
{
    private string asset;
    private int length;
    private int pos;

    public FileBuffer(string txt)
    {
        asset = txt;
        length = txt.Length;
        pos = 0;
    }

    //reads the next line, skipping leading spaces and tabs and keeping the line breaks
    public void ReadLine(ref string result) {
        while (pos < length && asset[pos] != '\r' && asset[pos] != '\n')
        {
            if(asset[pos] != ' ' && asset[pos] != '\t')
            {
                break;
            }
            pos++;
        }
        int posStart = pos;
	
        while (pos < length && asset[pos] != '\r' && asset[pos] != '\n')
        {
            pos++;
        }

        // Consumes every consecutive CR and LF, so blank lines are folded into the result of the
        // line before them.
        while (pos < length && (asset[pos] == '\r' || asset[pos] == '\n'))
        {
            pos++;
        }

        // The returned text runs from the first non-blank character through the consumed breaks,
        // e.g. "  ab\r\n" gives "ab\r\n".
        result = asset.Substring(posStart, pos - posStart);
    }

    public bool EOF() {
        return pos >= length;
    }
}
