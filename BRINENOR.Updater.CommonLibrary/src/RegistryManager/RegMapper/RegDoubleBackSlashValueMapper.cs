namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper
{
    public class RegDoubleBackSlashValueMapper : IRegValueMapper
    {
        #region IRegValueMapper Members

        /// <summary>
        /// Removes the double backslash
        /// </summary>
        /// <param name="regValue">registry value</param>
        /// <returns>the new value without double backslashes but single</returns>
        public string Parse(string regValue)
        {
            if (string.IsNullOrEmpty(regValue))
            {
                return regValue;
            }

            // Each pair becomes one, e.g. "C:\\Data" gives "C:\Data" and four backslashes give
            // two. Null or empty input is returned unchanged.
            return regValue.Replace(@"\\", @"\");
        }

        #endregion
    }
}
