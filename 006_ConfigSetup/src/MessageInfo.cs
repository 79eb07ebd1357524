namespace Config.Setup {
    /// <summary>
    /// Contains information about one text and/or image which will be shown to the user during installation.
    /// </summary>
    public class MessageInfo {
        /// <summary>
        /// Used for image messages; the text is set to an empty string rather than left null, so
        /// readers of InfoText never see null.
        /// </summary>
        public MessageInfo(string label, ImageInfo img, int pause) {
            InfoLabel = label;
            InfoImage = img;
            Pause = pause;
            InfoText = "";
        }
        /// <summary>
        /// Used for text messages; no image is attached and the pause is zero, so the display does
        /// not wait afterwards.
        /// </summary>
        public MessageInfo(string label, string text) {
            InfoLabel = label;
            InfoImage = ImageInfo.None;
            Pause = 0;
            InfoText = text;
        }
        /// <summary>
        /// The (unstructured) information which will be displayed in the status line (lblInstallationState) during install process.
        /// </summary>
        public string InfoLabel { get; set; }
        /// <summary>
        /// Standard formatted information which will be displayed as multi-line label.
        /// </summary>
        public string InfoText { get; set; }
        /// <summary>
        /// Specification of add-on image displayed to the user.
        /// </summary>
        public ImageInfo InfoImage { get; set; }
        /// <summary>
        /// Specifies the wait time (in sec) after the image was displayed (big images only).
        /// </summary>
        public int Pause { get; set; }
    }
}
