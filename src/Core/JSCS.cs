/*
 * Lets page JavaScript call Load to fetch the JSON last stored with JSONHelper.SetJson. Run does
 * nothing.
 */
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Java.Lang;

namespace Core {
	internal class JSCS : Object,IRunnable {

		Context context;

		public JSCS(Context context){
			this.context = context;
		}

		[Export]
		[JavascriptInterface]
		public string Load(){
			return JSONHelper.GetJson();
		}

        public void Run()
        {
            
		}
	}
}
