namespace WindowsPriderix.Services
{
    using System.Threading.Tasks;
    using CefSharp;

    /// <summary>
    /// Cookie visitor that marks each cookie it visits for deletion; Result completes after the
    /// last one.
    /// </summary>
    internal class DeleteAllCookies : ICookieVisitor
    {
        private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();

        public Task Result
        {
            get { return this.completion.Task; }
        }

        public bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            deleteCookie = true;
            if (count == total - 1)
            {
                this.completion.TrySetResult(true);
            }

            return true;
        }
    }
}
