/*
 * Shows a borderless, screen-centred box whose label holds a localized loading text, the shopper
 * type's title and a localized please-wait text. The label is rebuilt every time ShopperType is
 * set, so a box made with the parameterless constructor keeps the designer's default text until
 * the property is assigned.
 */
using System;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    public partial class LoadingDialogBox : Form
    {
        public LoadingDialogBox()
        {
            this.InitializeComponent();
        }

        public LoadingDialogBox(ShopperType shopperType)
            : this()
        {   
            this.ShopperType = shopperType;
            this.SetLoadingMessage();
        }

        public ShopperType ShopperType
        {
            get { return this.shopperType; }
            set { this.shopperType = value;  this.SetLoadingMessage();}
        }

        ShopperType shopperType;

        void SetLoadingMessage()
        {
            // The loading text and the title share the first line, separated by a space, and the
            // please-wait text goes on the second line after the \n.
            this.loadingMessageLbl.Text = String.Format("{0} {1}\n{2}",
                                                        Language.CurrentLanguage(this.ShopperType, "CMUserInterface_Loading"),
                                                        this.ShopperType.Title(),
                                                        Language.CurrentLanguage(this.ShopperType, "CMUserInterface_PleaseWait"));
        }
    }
}
