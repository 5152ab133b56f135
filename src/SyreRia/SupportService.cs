using System.Collections.Generic;

namespace SyreRia
{
    /// <summary>
    /// Sends the user's messages to the support (contact us).
    /// </summary>
    public class SupportService : AbstractGalrorelService
    {
        public enum SubjectType
        {
            GENERAL_QUESTIONS,
            LOST_TOKENS_RP,
            PRIZE_NOT_DELIVERED,
            GAME_CRASH,
            OTHER
        }

        public delegate void SendDelegate(BooleanResultResponse response);

        public void Send(string email, SubjectType subject, string details, SendDelegate handler = null)
        {
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("email", email);
            request.Add("subject", subject.ToString());
            request.Add("details", details);

            GALROREL.I.Connection.Call<BooleanResultResponse>("/client/support/send", request, (BooleanResultResponse response) => {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }
    }
}
