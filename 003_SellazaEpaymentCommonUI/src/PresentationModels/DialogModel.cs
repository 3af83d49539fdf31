/*
 * Backs a modal message dialog hosted in a Telerik RadWindow. The constructor configures the
 * window, chooses button captions from the ButtonType, and shows the check box only when a
 * check-box message is given. The dialog is ended through CmdOk or CmdCancel, which set the
 * window's DialogResult and close it. CmdOk also records whether the check box was ticked. The
 * Icon getter picks an image from the DialogType stored at construction.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sellaza.Epayment.Common.UI.Resources;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.PresentationModels
{
    public class DialogModel
    {
        /// <summary>
        /// The RadWindow the model configures and later closes; supplied by the caller, never
        /// created here.
        /// </summary>
        private readonly RadWindow window;
        private readonly DialogType dialogType;
        /// <summary>
        /// Whether the second button is shown; set only by the ButtonType switch in the
        /// constructor.
        /// </summary>
        private Visibility cancelVisible;
        private string message;
        private string checkBoxMessage;
        private Visibility checkBoxVisible;
        private bool checkBoxState;
        private string captionButton1;
        private string captionButton2;

        public Visibility CancelVisible
        {
            get => this.cancelVisible;
            set => this.cancelVisible = value;
        }

        public string Message
        {
            get => this.message;
            set => this.message = value;
        }

        public string CheckBoxMessage
        {
            get => this.checkBoxMessage;
            set => this.checkBoxMessage = value;
        }

        public Visibility CheckBoxVisible
        {
            get => this.checkBoxVisible;
            set => this.checkBoxVisible = value;
        }

        public bool CheckBoxState
        {
            get => this.checkBoxState;
            set => this.checkBoxState = value;
        }

        public string CaptionButton1
        {
            get => this.captionButton1;
            set => this.captionButton1 = value;
        }

        public string CaptionButton2
        {
            get => this.captionButton2;
            set => this.captionButton2 = value;
        }

        /// <summary>
        /// A new BitmapImage is built on every read, from a relative pack path into this assembly's
        /// Images folder.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                const string imageFolder = @"/Sellaza.Epayment.Common.UI;component/Images/";

                switch (this.dialogType)
                {
                    case DialogType.Information:
                        return new BitmapImage(new System.Uri(imageFolder + @"information.png", System.UriKind.Relative));

                    case DialogType.Question:
                        return new BitmapImage(new System.Uri(imageFolder + @"question.png", System.UriKind.Relative));

                    case DialogType.Critical:
                        return new BitmapImage(new System.Uri(imageFolder + @"critical.png", System.UriKind.Relative));

                    case DialogType.Exclamation:
                        return new BitmapImage(new System.Uri(imageFolder + @"exclamation.png", System.UriKind.Relative));

                    // Reached only for values outside the four declared members, for example a
                    // cast integer; falls back to the information image.
                    default:
                        return new BitmapImage(new System.Uri(imageFolder + @"information.png", System.UriKind.Relative));
                }
            }
        }

        private DelegateCommand cmdOk;
        public DelegateCommand CmdOk
        {
            get => this.cmdOk;
            set => this.cmdOk = value;
        }

        private DelegateCommand cmdCancel;
        public DelegateCommand CmdCancel
        {
            get => this.cmdCancel;
            set => this.cmdCancel = value;
        }

        /// <summary>
        /// OKOnly shows one button; OKCancel and YesNo show two.
        /// </summary>
        public enum ButtonType
        {
            OKOnly,
            OKCancel,
            YesNo
        }

        public enum DialogType
        {
            Information,
            Question,
            Critical,
            Exclamation
        }

        /// <summary>
        /// The check-box message is optional; null or empty hides the check box.
        /// </summary>
        public DialogModel(RadWindow window, string message, string title, DialogType dialogType, ButtonType button,
            string checkboxMessage = "")
        {
            this.window = window;
            this.window.Header = title;
            this.window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Clearing CanClose keeps the window from being closed in the usual way, so the dialog
            // ends through the commands instead.
            this.window.CanClose = false;
            this.window.ResizeMode = ResizeMode.NoResize;

            // There is no default branch. An undefined value leaves both captions null and
            // CancelVisible at default(Visibility), which is Visible.
            switch (button)
            {
                case ButtonType.OKOnly:
                    this.CaptionButton1 = StringResources.Ok;
                    // CaptionButton2 stays null here because the second button is collapsed.
                    this.CancelVisible = Visibility.Collapsed;
                    break;

                case ButtonType.OKCancel:
                    this.CaptionButton1 = StringResources.Ok;
                    this.CaptionButton2 = StringResources.Cancel;
                    this.CancelVisible = Visibility.Visible;
                    break;

                case ButtonType.YesNo:
                    this.CaptionButton1 = StringResources.Yes;
                    this.CaptionButton2 = StringResources.No;
                    this.CancelVisible = Visibility.Visible;
                    break;
            }

            this.Message = message;
            this.dialogType = dialogType;

            // For an empty message the check box is collapsed, and CheckBoxMessage keeps its
            // default null value.
            if (string.IsNullOrEmpty(checkboxMessage))
            {
                this.CheckBoxVisible = Visibility.Collapsed;
            }
            else
            {
                this.CheckBoxVisible = Visibility.Visible;
                this.CheckBoxMessage = checkboxMessage;
                this.CheckBoxState = false;
            }

            this.CmdOk = new DelegateCommand(ExecuteOk);
            this.CmdCancel = new DelegateCommand(ExecuteCancel);
        }

        /// <summary>
        /// DialogResult false tells the caller that the second button (Cancel or No) ended the
        /// dialog.
        /// </summary>
        private void ExecuteCancel(object obj)
        {
            this.window.DialogResult = false;
            this.window.Close();
        }

        private void ExecuteOk(object obj)
        {
            this.window.DialogResult = true;

            // PromptResult becomes "Checked" only when the check box is both shown and ticked.
            // Otherwise the window's PromptResult is not assigned here. For example, a ticked but
            // hidden check box leaves it unset.
            if ((this.CheckBoxVisible == Visibility.Visible) && (this.CheckBoxState == true))
                this.window.PromptResult = "Checked";

            this.window.Close();
        }
    }
}
