// Stand-in for a shape's fill: solid, or a picture filling the shape.
namespace Microsoft.Office.Core
{
    public class FillFormatClass : FillFormat
    {
        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public string TextureName { get; private set; } = "";
        public ColorFormat ForeColor { get; } = new ColorFormat();

        public void UserPicture(string PictureFile)
        {
            if (!System.IO.File.Exists(PictureFile)) throw new System.IO.FileNotFoundException("The picture can't be found.", PictureFile);
            Type = MsoFillType.msoFillPicture;
            TextureName = PictureFile;
            Visible = MsoTriState.msoTrue;
        }

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
            TextureName = "";
        }
    }
}
