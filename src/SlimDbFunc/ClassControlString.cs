/*
 * Replaces every underscore in a column name with a space, so Unit_Price gives Unit Price.
 */
namespace SlimControls
{
    public class ClassControlString
    {
        public string GetColDisplay(string ColName)
        {
            return ColName.Replace("_", " ");
        }
    }
}
