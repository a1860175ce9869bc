namespace RiskMgmtEditor.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("RiskMgmtEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Expand
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Expand"); }
        }

        internal static global::System.Drawing.Icon AlertLeft
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("AlertLeft"); }
        }

        internal static global::System.Drawing.Icon AlertRight
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("AlertRight"); }
        }
    }
}
