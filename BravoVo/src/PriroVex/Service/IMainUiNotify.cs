namespace PriroVex.Service
{
    /// <summary>
    /// UI callbacks for service availability and the status of asynchronous work.
    /// </summary>
    public interface IMainUiNotify
    {
        /// <summary>
        /// Wcf服务无法访问时
        /// </summary>
        void OnInternetUnAvalibale();

        /// <summary>
        /// Wcf服务可用时
        /// </summary>
        void OnInternetAvaliable();


        /// <summary>
        /// 刷新异步状态
        /// </summary>
        /// <param name="success"></param>
        /// <param name="extraMsg"></param>
        void OnRefreshAsyncStatus(bool success, string extraMsg);
    }
}
