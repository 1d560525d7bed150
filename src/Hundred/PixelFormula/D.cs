/*
 * Wraps a string for Unity's console: Blue and Bold each return a new D with rich-text tags around
 * the text, and Log writes it with Debug.Log.
 */
using UnityEngine;

namespace Hundred.PixelFormula
{
    public class D
    {
        private readonly string _text;

        private D(string text) => _text = text;

        public D Blue => new D("<color=blue>" + _text + "</color>");
        public D Bold => new D("<b>" + _text + "</b>");

        public static void Log(string text) => Debug.Log(text);

        public static D Plain(string text) => new D(text);

        public void Log() => Debug.Log(_text);
    }
}
