namespace SlimGrid
{
    public class ClassGrids
    {
        string Lang, LogoText, LogoOption;
        byte[] LogoImageDate;

        public ClassGrids(string Lang, string logotext, byte[] logoimagedate, string logooption)
        {
            this.Lang = Lang; LogoText = logotext; LogoImageDate = logoimagedate; LogoOption = logooption;
        }
    }
}
