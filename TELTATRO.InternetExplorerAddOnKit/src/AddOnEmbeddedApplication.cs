/*
 * Provides the shared application object for a browser add-on. Title and registry root come from
 * the owning CustomAddOn. InitShared points per-user data and settings at low-rights locations
 * before the embedded startup runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using Application = TELTATRO.AppKit.Application;

namespace TELTATRO.InternetExplorerAddOnKit
{
    public class AddOnEmbeddedApplication : Application
    {
        /// <summary>
        /// Owning add-on; RegistryRoot and Title read through it, so both throw if the constructor
        /// was given null.
        /// </summary>
        CustomAddOn mAddOn;
        public CustomAddOn AddOn { get { return mAddOn; } }

        Icon mIcon = null;
        public override String RegistryRoot { get { return mAddOn.RegistryRoot; } }

        public override String Company { get { return "TorbeTra Software"; } }
        public override ReleaseStatus ReleaseStatus { get { return ReleaseStatus.Beta; } }
        public override String Title { get { return mAddOn.Title; } }

        public AddOnEmbeddedApplication(CustomAddOn addOn)
        {
            mAddOn = addOn;
        }

        protected override void InitShared()
        {
            base.InitShared();

            this.UserForumsUrl = new Url("http://forums.vendor.example");

            if (GlobalVariables.IsVistaOrUp)
            {
                // GetFolderPath returns no trailing separator, so appending "Low" turns
                // C:\Users\<user>\AppData\Local into C:\Users\<user>\AppData\LocalLow, and then
                // the company folder is appended.
                Url.CompanyUserApplicationDataPath = new Url(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low").AddFolder(GlobalVariables.Company);
                Url.UserPicturesPath = Url.CompanyUserApplicationDataPath;
            }

            // Settings go under CurrentUser/Software/AppDataLow/Software/<Company>/<RegistryRoot>
            // on every OS version, and Registry.Shared is replaced, so later reads such as
            // NextUpdateCheck use this key.
            PropertyPath pp = new PropertyPath();
            pp.Add("CurrentUser");
            pp.Add("Software");
            pp.Add("AppDataLow");
            pp.Add("Software");
            pp.Add(Company);
            pp.Add(RegistryRoot);
            Registry.Shared = new Registry(pp);
        }

        /// <summary>
        /// Empty override, so no file extensions are registered.
        /// </summary>
        protected override void RegisterFileExtensions() { }

        /// <summary>
        /// CustomAddOn.Startup calls this only when no shared application exists yet.
        /// </summary>
        public void StartUp()
        {
            StartUpEmbedded();
        }
    }
}
