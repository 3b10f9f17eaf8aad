/*
 * Keeps the language, logo text, logo image bytes and logo option given to its constructor in
 * private fields.
 */
namespace SlimGrid
{
    public class ClassGrids
    {
        string Lang, LogoText, LogoOption;
        byte[] LogoImageData;

        public ClassGrids(string Lang, string logotext, byte[] logoimagedata, string logooption)
        {
            this.Lang = Lang; LogoText = logotext; LogoImageData = logoimagedata; LogoOption = logooption;
        }
    }
}
