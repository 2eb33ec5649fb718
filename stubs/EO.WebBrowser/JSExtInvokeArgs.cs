// Stand-in for the data of a call from page script to a registered extension function.
using System;

namespace EO.WebBrowser
{
    public class JSExtInvokeArgs : EventArgs
    {
        public JSExtInvokeArgs(string functionName, object[] arguments)
        {
            FunctionName = functionName;
            Arguments = arguments;
        }

        public string FunctionName { get; }
        public object[] Arguments { get; }
        public object ReturnValue { get; set; }
    }
}
