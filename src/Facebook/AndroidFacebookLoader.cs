namespace Facebook {
    /// <summary>
    /// An Android specific loader that will instantiate an AndroidFacebook object.
    /// </summary>
    public class AndroidFacebookLoader : FB.CompiledFacebookLoader {

        /// <summary>
        /// Gets the fb.
        /// </summary>
        /// <value>The fb.</value>
        protected override IFacebook fb {
            get {
                // The Android implementation is obtained through the component factory, not
                // constructed with new.
                return FBComponentFactory.GetComponent<AndroidFacebook>();
            }
        }
    }
}
