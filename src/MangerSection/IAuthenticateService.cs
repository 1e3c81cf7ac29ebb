/*
 * Declares two authentication checks that both yield IsAuthenticatedModel, one built from a token
 * request and one from a manager entity.
 */
using Core.Security;
using Model.MangerSection;

namespace MangerService.MangerSection
{
    public interface IAuthenticateService
    {
        Task<IsAuthenticatedModel> IsAuthenticated(TokenRequest request);

        Task<IsAuthenticatedModel> IsAuthenticated(Manger user);
    }
}
