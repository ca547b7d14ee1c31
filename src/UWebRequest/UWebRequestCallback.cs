namespace UWebRequest
{
    /// <summary>
    /// Called once a request has finished, with its response.
    /// </summary>
    public delegate void UWebRequestCallback<T>(UWebResponse<T> response);
}
