namespace ZALBEFEN.Addins.WindowsWordAddin.Models.V2
{
    /// <summary>
    /// AccessToken is a JWT passed to later API calls.
    /// </summary>
    public class GetSaaSTokenResponse : BaseResponseModel
    {
        /// <summary>
        /// Jwt Token that can be used for accessing other apis in the system
        /// </summary>
        public string AccessToken { get; set; }
    }
}
