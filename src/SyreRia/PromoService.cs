/*
 * Loads promo rewards from the server and keeps the last response, so later calls can be answered
 * from that cache without a request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    public class PromoService : AbstractGalrorelService
	{
        public delegate void PromoRewardsLoadDelegate(PromoRewardsResponse response);

        public PromoRewardsLoadDelegate OnRewardsLoaded;

        private PromoRewardsResponse promoRewardsResponse;

        public void GetPromoRewards(int page, int count, PromoRewardsLoadDelegate handler = null, bool reload = false)
        {
            // Without reload no request is made, and the handler gets the cached response, which
            // is null until a reload has completed.
            if (reload)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("page", page);
                parameters.Add("count", count);

                GALROREL.I.Connection.Call<PromoRewardsResponse>("/client/promo", parameters, response =>
                {
                    // The response is cached even when it failed, but OnRewardsLoaded fires only
                    // on success; the handler gets every response.
                    promoRewardsResponse = response;

                    if (response.IsSuccess && OnRewardsLoaded != null)
                    {
                        OnRewardsLoaded(response);
                    }

                    if (handler != null)
                    {
                        handler(response);
                    }
                }, false);
            }
            else
            {
                if (handler != null)
                {
                    handler(promoRewardsResponse);
                }
            }
        }

        public PromoRewardsResponse PromoRewardsResponse
        {
            get
            {
                return promoRewardsResponse;
            }
        }
	}
}
