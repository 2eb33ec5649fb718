namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>
    /// The kind of content a pane works with, and so the configuration and language layer it
    /// reads. Names that mean one of the four kinds share its value; the captions of the
    /// shared dialogs read the common layer (None).
    /// </summary>
    public enum ShopperType
    {
        None = 0,
        Undefined = None,
        General = None,
        Default = None,
        All = None,
        CM = None,
        DialogBox = None,
        UserInterface = None,
        PowerEditor = None,
        Manager = None,
        PresentationEngine = None,

        Slide = 1,
        PowerPoint = Slide,
        Presentation = Slide,
        Slides = Slide,
        SlideShopper = Slide,
        ObjectShopper = Slide,
        object_shopper = Slide,
        TreeView = Slide,
        ExcelShopper = Slide,
        CompanyPc_Reporting = Slide,

        Document = 2,
        Word = Document,
        Documents = Document,
        DocumentShopper = Document,
        CompanyPc_Dfiling = Document,

        Image = 3,
        Images = Image,
        Pics = Image,
        ImageShopper = Image,
        ImageTools = Image,
        RoundedImage = Image,
        ApiRepository = Image,
        Icon = Image,
        Api = Image,
        Clipart = Image,

        /// <summary>Images kept per host application.</summary>
        Specific = 4,
        Excel = Specific,
        Common = Specific,

        Text = 5,
        TextContent = 6,
        Shapes = 7,
        Flowchart = 8,
        Video = 9,
        OutlookDesktop = 10
    }
}
