/*
 * Supplies the registry root, title and toolbar type name for an Internet Explorer add-on built on
 * CustomAddOn, and answers status-text messages: when the status text begins with "mcsearch:", it
 * reads the mcArgument attribute of the page body and writes back an mcResult attribute. The
 * IContainer constructor adds the instance to the container before InitializeComponent runs.
 */
namespace AddOn.IxneTra
{
    using System;
    using System.ComponentModel;
    using TELTATRO.InternetExplorerAddOnKit;

    public class IxneTraCustomAddOn : CustomAddOn
    {
        public override string RegistryRoot
        {
            get
            {
                return "TorbeTra IxneTra IE Add-On";
            }//get
        }//prop

        public override string Title
        {
            get
            {
                return "TorbeTra Toolbar";
            }//get
        }//prop

        public override string ToolBarType
        {
            get
            {
                return "AddOn.IxneTra.IxneTraCustomIEToolbar";
            }//get
        }//prop

        protected IxneTraCustomAddOn()
        {
            this.InitializeComponent();
        }//constr

        public IxneTraCustomAddOn( IContainer container )
        {
            container.Add( this );
            this.InitializeComponent();
        }//constr

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
        }//fcn

        public override void OnStatusTextChange( string text )
        {
            if ( text.StartsWith( "mcsearch:" ) )
            {
                mshtml.DispHTMLDocument document = (mshtml.DispHTMLDocument)this.HTMLDocument;
                // The as cast gives null when the attribute is not a string, and the concatenation
                // then writes just "return value = "; an argument "abc" writes "return value =
                // abc".
                String argument = document.body.getAttribute( "mcArgument", 0 ) as String;
                document.body.setAttribute( "mcResult", "return value = " + argument, 0 );
            }//if
        }//fcn

    }//class IxneTraCustomAddOn

}//namespace AddOn.IxneTra
