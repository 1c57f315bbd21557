namespace TCVisionDemo.Properties
{
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("TCVisionDemo.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap edge
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("edge");
            }
        }
    }
}
