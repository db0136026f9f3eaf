namespace Com.Razorpay {
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']"
	[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutInteractor", "", "Com.Razorpay.IPluginCheckoutInteractorInvoker")]
	public interface IPluginCheckoutInteractor : global::Android.Runtime.IJavaObject {
		
		string SdkPlugins {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='getSdkPlugins' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSdkPlugins", "()Ljava/lang/String;", "GetGetSdkPluginsHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")] get;
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='processPayment' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("processPayment", "(Ljava/lang/String;)V", "GetProcessPayment_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void ProcessPayment (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='verifyGPayResponse' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("verifyGPayResponse", "(Ljava/lang/String;)V", "GetVerifyGPayResponse_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void VerifyGPayResponse (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='callNativeIntent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V", "GetCallNativeIntent_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void CallNativeIntent (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='checkSmsPermission' and count(parameter)=0]"
		[global::Android.Runtime.Register ("checkSmsPermission", "()V", "GetCheckSmsPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void CheckSmsPermission ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='invokePopup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("invokePopup", "(Ljava/lang/String;)V", "GetInvokePopup_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void InvokePopup (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='isUserRegisteredOnUPI' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("isUserRegisteredOnUPI", "(Ljava/lang/String;)Z", "GetIsUserRegisteredOnUPI_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		bool IsUserRegisteredOnUPI (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onCheckoutBackPress' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onCheckoutBackPress", "()V", "GetOnCheckoutBackPressHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnCheckoutBackPress ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onCheckoutRendered' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onCheckoutRendered", "()V", "GetOnCheckoutRenderedHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnCheckoutRendered ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onComplete' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onComplete", "(Ljava/lang/String;)V", "GetOnComplete_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnComplete (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onDismiss' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onDismiss", "()V", "GetOnDismissHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnDismiss ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onDismiss' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onDismiss", "(Ljava/lang/String;)V", "GetOnDismiss_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnDismiss (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onError", "(Ljava/lang/String;)V", "GetOnError_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnError (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onFault' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onFault", "(Ljava/lang/String;)V", "GetOnFault_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnFault (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onLoad' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onLoad", "()V", "GetOnLoadHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnLoad ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onSubmit' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onSubmit", "(Ljava/lang/String;)V", "GetOnSubmit_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void OnSubmit (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='relay' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("relay", "(Ljava/lang/String;)V", "GetRelay_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void Relay (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='requestExtraAnalyticsData' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requestExtraAnalyticsData", "()V", "GetRequestExtraAnalyticsDataHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void RequestExtraAnalyticsData ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='requestOtpPermission' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requestOtpPermission", "()V", "GetRequestOtpPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void RequestOtpPermission ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='sendDataToWebView' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("sendDataToWebView", "(ILjava/lang/String;)V", "GetSendDataToWebView_ILjava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SendDataToWebView (int p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setAppToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setAppToken", "(Ljava/lang/String;)V", "GetSetAppToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SetAppToken (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setDeviceToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setDeviceToken", "(Ljava/lang/String;)V", "GetSetDeviceToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SetDeviceToken (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setDimensions' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("setDimensions", "(II)V", "GetSetDimensions_IIHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SetDimensions (int p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setMerchantOptions' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setMerchantOptions", "(Ljava/lang/String;)V", "GetSetMerchantOptions_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SetMerchantOptions (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setPaymentID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setPaymentID", "(Ljava/lang/String;)V", "GetSetPaymentID_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void SetPaymentID (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='showAlertDialog' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void ShowAlertDialog (string p0, string p1, string p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='toast' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("toast", "(Ljava/lang/String;I)V", "GetToast_Ljava_lang_String_IHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, RazorpayStandarBindingAndroidV1")]
		void Toast (string p0, int p1);
	}
}
