namespace CallaRen.Properties
{
    using System;

    /// <summary>
    /// Typed access to Properties/Resources.resx (embedded as CallaRen.Properties.Resources.resources).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("CallaRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Alarm sound (wave data) for SoundPlayer.</summary>
        internal static System.IO.UnmanagedMemoryStream AlarmeEx
        {
            get { return ResourceManager.GetStream("AlarmeEx", resourceCulture); }
        }

        internal static System.Drawing.Bitmap close1
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("close1", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap voice
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("voice", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap voice_close
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("voice_close", resourceCulture))); }
        }
    }
}
