namespace LicencasFENLARIA {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Icons {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Icons() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LicencasFENLARIA.Icons", typeof(Icons).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Icon HaspAzul {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("HaspAzul"))); }
        }
        
        internal static System.Drawing.Icon HaspVerde {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("HaspVerde"))); }
        }
        
        internal static System.Drawing.Icon HaspVermelho {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("HaspVermelho"))); }
        }
        
        internal static System.Drawing.Bitmap Posto {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Posto"))); }
        }
        
        internal static System.Drawing.Bitmap USB {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("USB"))); }
        }
        
        internal static System.Drawing.Bitmap USBX {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("USBX"))); }
        }
        
        internal static System.Drawing.Bitmap Vazio {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Vazio"))); }
        }
    }
}
