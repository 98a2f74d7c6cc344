using Melvalio.Poco.Models.Authentication;

namespace Melvalio.SDK.Services
{
    /// <summary>
    /// REST resource at _apiEndpoint: POST adds a record, PUT updates it.
    /// </summary>
    public class BaseService<TViewModel, TGridRecord, TGridRequest, TKey> : LowLevelBaseService
    {
        protected string _apiEndpoint;

        public BaseService(UserToken? token, string apiEndpoint) : base(token)
        {
            _apiEndpoint = apiEndpoint;
        }

        public virtual Task<TViewModel> AddAsync(TViewModel model) => PostAsync<TViewModel>(_apiEndpoint, model);

        public virtual Task<TViewModel?> UpdateAsync(TViewModel model) => PutAsync<TViewModel?>(_apiEndpoint, model);
    }
}
