namespace MotionIntegrator.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// ローカライズされた文字列を検索するためのリソース クラス
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MotionIntegrator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ErrorCaption
        {
            get { return ResourceManager.GetString("ErrorCaption", Culture); }
        }

        internal static string InformationCaption
        {
            get { return ResourceManager.GetString("InformationCaption", Culture); }
        }

        internal static string IntegratedMTBonesMessage
        {
            get { return ResourceManager.GetString("IntegratedMTBonesMessage", Culture); }
        }

        internal static string LoadSettingsErrorMessage
        {
            get { return ResourceManager.GetString("LoadSettingsErrorMessage", Culture); }
        }

        internal static string MultipleFileInfoMessage01
        {
            get { return ResourceManager.GetString("MultipleFileInfoMessage01", Culture); }
        }

        internal static string MultipleFileInfoMessage02
        {
            get { return ResourceManager.GetString("MultipleFileInfoMessage02", Culture); }
        }

        internal static string ResultCaption
        {
            get { return ResourceManager.GetString("ResultCaption", Culture); }
        }
    }
}
