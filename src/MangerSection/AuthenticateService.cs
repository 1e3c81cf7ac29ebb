/*
 * Validates manager credentials and issues a signed access token together with a stored refresh
 * token. The credentials overload of IsAuthenticated asks IMangerService.IsValidUser to check the
 * login. The Manger overload skips that check. Both then build an HMAC-SHA256 JWT from the
 * TokenManagement options and save a refresh token through SaveRefreshToken before reporting
 * success. Every failure path returns an IsAuthenticatedModel with IsAuthenticated left false, and
 * no exception is thrown.
 */
using AutoMapper;
using Core.Helper;
using Core.Security;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Model.MangerSection;
using MangerModel.MangerSection;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;

namespace MangerService.MangerSection
{
    public class AuthenticateService : IAuthenticateService
    {

        IMangerService _managerService;
        IMapper _mapper;

        /// <summary>
        /// Supplies the issuer, audience, signing secret and the access and refresh lifetimes,
        /// which are counted in days. The value is read once from the options in the constructor.
        /// </summary>
        private readonly TokenManagement _tokenManagement;
        public AuthenticateService(IMangerService mangerService, IOptions<TokenManagement> tokenManagement, IMapper mapper)
        {
            _managerService = mangerService;
            _mapper = mapper;
            _tokenManagement = tokenManagement.Value;
        }

        public async Task<IsAuthenticatedModel> IsAuthenticated(TokenRequest request)
        {
            var now = DateTime.UtcNow;
            // AccessExpiration is counted in days. With 7 and a call at 12:00 UTC, the reported
            // Expiration is 12:00 UTC seven days later. The token's own expiry is computed again
            // from a fresh clock reading, so the two values can differ by the time that has
            // passed.
            var accessTokenExpiration = now.AddDays(_tokenManagement.AccessExpiration);
            var result = new IsAuthenticatedModel();
            // A missing username or password returns an unauthenticated result without querying
            // the store.
            if ((string.IsNullOrEmpty(request.Username)) || (string.IsNullOrEmpty(request.Password)))
            {
                return result;
            }
            var user = await _managerService.IsValidUser(request.Username, request.Password);
            // A valid flag alone is not enough: a user id is also needed, because it becomes the
            // token's NameIdentifier claim and the refresh token's owner.
            if (!user.IsValidUser || string.IsNullOrEmpty(user.UserId))
            {
                return result;
            }
            // This is set before the remaining checks. A later failure, such as a null secret,
            // still returns the validated user, with IsAuthenticated false.
            result.IsValidUserModel = user;
            var claims = new[]
            {
                new Claim(ClaimTypes.NameIdentifier, user.UserId) // Use the user ID or another unique identifier
            };

            if (_tokenManagement.Secret == null)
            {
                return result;
            }
            // The UTF-8 bytes of the configured secret serve as the HMAC-SHA256 signing key.
            var symmetricKey = new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(Encoding.UTF8.GetBytes(_tokenManagement.Secret));

            var signingCredentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(symmetricKey, SecurityAlgorithms.HmacSha256);

            var jwtToken = new JwtSecurityToken(issuer: _tokenManagement.Issuer, audience: _tokenManagement.Audience, claims: claims, notBefore: null, expires: DateTime.UtcNow.AddDays(_tokenManagement.AccessExpiration), signingCredentials: signingCredentials);

            var refreshToken = BuildRefreshToken(user.UserId);
            // The refresh token must be persisted before success is reported. A negative count
            // leaves the result unauthenticated.
            var success = await _managerService.SaveRefreshToken(refreshToken);
            if (success < 0)
            {
                return result;
            }
            result.IsAuthenticated = true;
            // The Profile cast depends on IsValidUser having filled User with a MangerViewModel.
            result.AccessToken = new AccessToken() { Token = new JwtSecurityTokenHandler().WriteToken(jwtToken), Expiration = accessTokenExpiration,Refresh = _mapper.Map<MangerRefreshTokenViewModel>(refreshToken), Profile = (MangerViewModel)user.User};
            return result;
        }

        /// <summary>
        /// Issues tokens for a Manger object the caller already holds, without checking any
        /// password. Unlike the credentials overload, it leaves IsValidUserModel and Profile unset.
        /// </summary>
        public async Task<IsAuthenticatedModel> IsAuthenticated(Manger user)
        {
            var result = new IsAuthenticatedModel();
            var now = DateTime.UtcNow;
            var accessTokenExpiration = now.AddDays(_tokenManagement.AccessExpiration);
            var claims = new[]
            {
                new Claim(ClaimTypes.NameIdentifier, user.Id) // Use the user ID or another unique identifier
            };

            if (_tokenManagement.Secret == null)
            {
                return result;
            }
            var symmetricKey = new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(Encoding.UTF8.GetBytes(_tokenManagement.Secret));

            var signingCredentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(symmetricKey, SecurityAlgorithms.HmacSha256);

            var jwtToken = new JwtSecurityToken(issuer: _tokenManagement.Issuer, audience: _tokenManagement.Audience, claims: claims, notBefore: null, expires: DateTime.UtcNow.AddDays(_tokenManagement.AccessExpiration), signingCredentials: signingCredentials);

            var refreshToken = BuildRefreshToken(user.Id);
            var success = await _managerService.SaveRefreshToken(refreshToken);
            if (success < 0)
            {
                return result;
            }
            result.IsAuthenticated = true;
            result.AccessToken = new AccessToken() { Token = new JwtSecurityTokenHandler().WriteToken(jwtToken), Expiration = accessTokenExpiration, Refresh = _mapper.Map<MangerRefreshTokenViewModel>(refreshToken)};
            return result;
        }

        /// <summary>
        /// The token value is the hash of a fresh GUID string, and the row Id is a separate GUID.
        /// The token expires RefreshExpiration days after it is issued.
        /// </summary>
        private MangerRefreshToken BuildRefreshToken(string userId)
        {
            var refreshToken = new MangerRefreshToken
            {
                MangerId = userId,
                Token = IdentityHelper.HashPassword(Guid.NewGuid().ToString()),
                ExpiresUtc = DateTime.UtcNow.AddDays(_tokenManagement.RefreshExpiration),
                IssuedUtc = DateTime.UtcNow,
                Id = Guid.NewGuid().ToString(),
            };

            return refreshToken;
        }
    }

}
