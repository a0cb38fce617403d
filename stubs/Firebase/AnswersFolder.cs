// Stand-in helper for Firebase (no Firebase counterpart): finds the answers folder that the
// remote config and database stand-ins read from. Env var GAME_ANSWERS, else <app dir>/answers.
using System;
using System.IO;

namespace Firebase
{
    internal static class AnswersFolder
    {
        public static string Dir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_ANSWERS");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "answers") : dir;
            }
        }

        /// <summary>Full path of a file in the answers folder.</summary>
        public static string File(string name) => Path.Combine(Dir, name);
    }
}
