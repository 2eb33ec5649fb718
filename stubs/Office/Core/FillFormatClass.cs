// Stand-in for a shape's fill: solid, or the picture it is filled with.

namespace Microsoft.Office.Core
{
    public class FillFormatClass : FillFormat
    {
        internal string PictureFile { get; private set; }

        public MsoFillType Type => PictureFile != null ? MsoFillType.msoFillPicture : MsoFillType.msoFillSolid;

        public void UserPicture(string PictureFile)
        {
            if (!System.IO.File.Exists(PictureFile)) throw new System.IO.FileNotFoundException("The picture can't be found.", PictureFile);
            this.PictureFile = System.IO.Path.GetFullPath(PictureFile);
        }
    }
}
