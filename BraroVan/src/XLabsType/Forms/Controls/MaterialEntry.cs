// MaterialEntry is the XLabs.Forms package's control (stubs/XLabs.Forms). SignInPage.xaml names its
// namespace without assembly=, which XAML reads as this assembly, while SignInPageN.xaml names
// assembly=XLabs.Forms: this assembly forwards the type, so both find the one control.
[assembly: System.Runtime.CompilerServices.TypeForwardedTo(typeof(XLabs.Forms.Controls.MaterialEntry))]
