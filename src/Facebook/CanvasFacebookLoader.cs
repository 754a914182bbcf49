namespace Facebook {

    /// <summary>
    /// A Canvas specific loader that loads the javascript bindings from a remote sso and instantiates the javascript object.
    /// </summary>
    public class CanvasFacebookLoader : FB.RemoteFacebookLoader {

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        protected override string className {
            get {
                // This is a plain string, so renaming the CanvasFacebook class will not update it.
                return "CanvasFacebook";
            }
        }
    }
}
