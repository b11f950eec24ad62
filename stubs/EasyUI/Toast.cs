// Stands in for EasyUI's toast (EasyUI.Toast.Toast): a short message that a phone would pop up;
// here it is written to the console as "[toast] message" and the last one is kept.
using System;

namespace EasyUI.Toast
{
    public static class Toast
    {
        public static string LastMessage;

        public static void Show(string text, float duration = 2f)
        {
            LastMessage = text;
            Console.WriteLine("[toast] " + text);
        }
    }
}
