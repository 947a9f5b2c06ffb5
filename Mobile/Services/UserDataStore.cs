/*
 * Account calls over the shared authorized client. The message reads take App.CurrentUser.id, so a
 * current user must be set first. How failures end up differs by method: the message reads fall
 * back to empty objects on a failed status, bans to a no-ban result, and sign-up to "0". Marking
 * as read, sending, the profile and the links let null or exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.Models;
using MobileCommon;

namespace Mobile.Services
{
    /// <summary>
    /// The account: messages, profile details, sign-up, bans and the social links.
    /// </summary>
    public class UserDataStore : BackendDataStore, IDataStoreUserMesseges, IDataStoreSetPostavkiUser<UserDetails>,
        IDataStoreSignUp<RegisterModel>, IDataUserBans, IDataSocialNetwork
    {
        public async Task<ReceivedMessagesDTO> GetItemsReceivedAsync()
        {
            // A failed status gives an empty ReceivedMessagesDTO, but a thrown error still reaches
            // the caller.
            return await GetAsync<ReceivedMessagesDTO>("api/User/GetMessagesByUserIdMobile?userid=" + App.CurrentUser.id) ?? new ReceivedMessagesDTO();
        }

        public async Task<ReceivedMessagesDTO> GetItemsSentAsync()
        {
            return await GetAsync<ReceivedMessagesDTO>("api/User/GetSentMessagesMobile?userid=" + App.CurrentUser.id) ?? new ReceivedMessagesDTO();
        }

        public async Task MarkAsReadMessage(int messageId, Guid userId)
        {
            await PostAsync("api/User/MarkMessageAsRead", new { messageId, userId });
        }

        /// <summary>The server's answer, "OK" when the message was taken.</summary>
        public async Task<object> SendMessageToAdmin(Guid userId, string text, string subject, string userIdText, object attachment)
        {
            // Null on a failed status, otherwise the raw reply text returned as object.
            return await PostAsync("api/User/SendMessageToAdmin", new { userId, text, subject, userIdText, attachment });
        }

        /// <summary>
        /// The username is escaped and null is sent as empty, so "a b" becomes a%20b.
        /// </summary>
        public Task<UserDetails> GetItemAsync(string username) => GetAsync<UserDetails>("api/User/Details?username=" + Uri.EscapeDataString(username ?? ""));

        /// <summary>The server's reply text; "Uspesno kreiran user" when the account was made.</summary>
        public async Task<string> SignUp(RegisterModel model)
        {
            try
            {
                // "0" stands for both a failed status and an exception.
                return await PostAsync("api/Auth/Register", model) ?? "0";
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>No ban when the server can't say.</summary>
        public async Task<UserBansResult> CheckForUserBans(string banType)
        {
            try
            {
                return await GetAsync<UserBansResult>("api/User/Bans?type=" + banType) ?? new UserBansResult();
            }
            catch (Exception)
            {
                return new UserBansResult();
            }
        }

        public async Task<IList<string>> GetSocialNetworkLinks()
        {
            // No fallback: a failed status gives null and errors propagate.
            return await GetAsync<List<string>>("api/Postavki/Socials");
        }
    }
}
