namespace Com.Razorpay {
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.razorpay']/interface[@name='RzpJSONCallback']"
	[global::Android.Runtime.Register ("com/razorpay/RzpJSONCallback", "", "Com.Razorpay.IRzpJSONCallbackInvoker")]
	public interface IRzpJSONCallback : global::Android.Runtime.IJavaObject {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='RzpJSONCallback']/method[@name='onResponse' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[global::Android.Runtime.Register ("onResponse", "(Lorg/json/JSONObject;)V", "GetOnResponse_Lorg_json_JSONObject_Handler:Com.Razorpay.IRzpJSONCallbackInvoker, RazorpayStandarBindingAndroidV1")]
		void OnResponse (global::Org.Json.JSONObject p0);
	}
}
