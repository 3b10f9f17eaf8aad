/*
 * Returns the text after the first MyChar, or the whole string when MyChar is absent, since
 * IndexOf then gives -1.
 */
namespace SlimStrings
{
    public class ClassStringFunc
    {
        public string GetStringFromChar(string MyString, string MyChar)
        {
            return MyString.Substring(MyString.IndexOf(MyChar) + 1);
        }
    }
}
