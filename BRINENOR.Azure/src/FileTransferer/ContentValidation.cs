/*
 * Reads the maximum received message size of the WSHttpBinding_IBlobService binding from
 * configuration once, in the static constructor. ValidateContentSize then checks a byte count
 * against that limit before anything is sent, and on failure it builds an error text that gives
 * the limit in whole megabytes.
 */
using System.ServiceModel;
using System.Configuration;
using System.ServiceModel.Configuration;
using System;

namespace BRINENOR.Azure.FileTransferer
{
    public static class ContentValidation
    {
        #region Constant Fields

        private const string maxSizeExceededErrorMessage = "The maximum message size {0} MB has been exceeded";

        #endregion

        #region Static Fields

        private static long maxSize;

        #endregion

        #region Static Constructors

        static ContentValidation()
        {
            // Mono's WCF has no WSHttpBinding(configurationName) constructor, so the named binding's
            // limit is read from the configuration section that constructor reads.
            var bindings = (BindingsSection)ConfigurationManager.GetSection("system.serviceModel/bindings");
            maxSize = bindings.WSHttpBinding.Bindings["WSHttpBinding_IBlobService"].MaxReceivedMessageSize;
        }

        #endregion

        #region Public Methods

        public static bool ValidateContentSize(long size, out string errorMessage)
        {
            errorMessage = string.Empty;

            // A size exactly equal to the limit is rejected too, not only larger ones.
            if (size >= maxSize)
            {
                errorMessage = string.Format(maxSizeExceededErrorMessage, ConvertToMB(maxSize)); // formatting message
                return false;
            }

            return true;
        }

        #endregion

        #region Private Methods

        private static int ConvertToMB(long sizeInByte)
        {
           // Integer division truncates, so 1,572,864 bytes reports 1 MB and anything under
           // 1,048,576 bytes reports 0 MB.
           return Convert.ToInt32(sizeInByte / (1024 * 1024));
        }

        #endregion
    }
}
