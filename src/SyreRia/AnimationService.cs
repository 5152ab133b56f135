/*
 * Plays currency-reward effects: small images fade in near a start point, scatter, then fly to the
 * matching top-toolbar icon. Initialize loads the three prefabs from Resources, and the icon
 * properties find the current screen's toolbar icons on demand. MoveParticles picks which
 * currencies to animate and starts one MoveMatchParticles coroutine on GALROREL.I for each. Each
 * coroutine spawns its particles with DOTween sequences and schedules their destruction.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace SyreRia {
    public class AnimationService : AbstractGalrorelService {
        private RectTransform tokenPrefab;
        private RectTransform rpPrefab;
        private RectTransform creditPrefab;
        private RectTransform tokenIcon;
        private RectTransform rpIcon;
        private RectTransform creditIcon;

        /// <summary>
        /// The icon is cached after the first lookup. Unity's == null is also true for a destroyed
        /// component, so after a screen change the new toolbar's icon is looked up again.
        /// </summary>
        private RectTransform TokenIcon {
            get {
                if (tokenIcon == null)
                    tokenIcon = GALROREL.I.Screens.CurrentScreen.TopToolBar.TokensIcon.GetComponent<RectTransform>();

                return tokenIcon;
            }
        }

        private RectTransform RpIcon {
            get {
                if (rpIcon == null)
                    rpIcon = GALROREL.I.Screens.CurrentScreen.TopToolBar.RewardPointsIcon.GetComponent<RectTransform>();

                return rpIcon;
            }
        }

        private RectTransform CreditIcon {
            get {
                if (creditIcon == null)
                    creditIcon = GALROREL.I.Screens.CurrentScreen.TopToolBar.CreditsIcon.GetComponent<RectTransform>();

                return creditIcon;
            }
        }

        /// <summary>
        /// Must run before MoveParticles, which reads these prefabs.
        /// </summary>
        public override void Initialize() {
            tokenPrefab = Resources.Load<RectTransform>("Prefabs/HUD/Token");
            rpPrefab = Resources.Load<RectTransform>("Prefabs/HUD/Rp");
            creditPrefab = Resources.Load<RectTransform>("Prefabs/HUD/Credit");
        }

        /// <summary>
        /// The amounts only select which currencies animate: each selected currency gets ten
        /// particles whatever its size. In store builds nothing plays.
        /// </summary>
        public void MoveParticles(int tokens = 0, int rp = 0, int credits = 0, Transform parent = null, Vector3 tokenParentPosition = new Vector3(), Vector3 rpParentPosition = new Vector3(), Vector3 creditParentPosition = new Vector3()) {
            if(GALROREL.I.IsStore)
                return;

            const float duration = 0.4f;
            const float delay = 0.1f;
            int amt = 0;

            // With no parent given, particles go under the nearest Canvas above the current
            // screen.
            if (parent == null) {
                parent = findCanvasInParents(GALROREL.I.Screens.CurrentScreen.transform).transform;
            }

            Transform prefab;

            // Tokens animate only while TOKENS is the soft currency and credits only while CREDITS
            // is, while reward points always animate. Their coroutines run side by side.
            if (tokens > 0 && GALROREL.I.Account.CurrentSoftCurrency == Currency.TOKENS) {
                amt = tokens;
                prefab = tokenPrefab.transform;
                GALROREL.I.StartCoroutine(MoveMatchParticles(parent, prefab, amt, TokenIcon.position, duration, delay, tokenParentPosition));
            }

            if (rp > 0) {
                amt = rp;
                prefab = rpPrefab.transform;
                GALROREL.I.StartCoroutine(MoveMatchParticles(parent, prefab, amt, RpIcon.position, duration, delay, rpParentPosition));
            }
            
            if (credits > 0 && GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS) {
                amt = credits;
                prefab = creditPrefab.transform;
                GALROREL.I.StartCoroutine(MoveMatchParticles(parent, prefab, amt, CreditIcon.position, duration, delay, creditParentPosition));
            }
        }

        /// <summary>
        /// Timing example: after the 0.1 s wait, particle i idles i*0.1 s, then fades and drifts
        /// for 0.4 s, then flies for 0.5 s. Particle 9 is therefore destroyed 0.1+0.9+0.4+0.5 = 1.9
        /// s after the call.
        /// </summary>
        private IEnumerator MoveMatchParticles(Transform parent, Transform particlePrefab, int winAmt, Vector3 endPosition, float duration, float delay, Vector3 parentPosition = new Vector3()) {
            yield return new WaitForSeconds(delay);
            
            int particleCount = 10;
            float moveUnitCircle = 1.5f;
            
            for (int i = 0; i < particleCount; i++) {
                GameObject go = GameObject.Instantiate(particlePrefab.gameObject);
                go.transform.SetParent(parent, false);
                go.transform.position = parentPosition;
                // Alpha starts at 0 so the particle stays invisible during its idle interval.
                go.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

                Sequence mySequence = DOTween.Sequence();
                
                mySequence.AppendInterval(i * delay);
                
                mySequence.Append(go.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1, 1, 1, 1), duration));
                
                // Join runs the drift during the fade. The drift target is a random point within
                // 1.5 world units of the start.
                mySequence.Join(go.transform.DOMove(
                    parentPosition + (Vector3)(Random.insideUnitCircle * moveUnitCircle),
                    duration).SetEase(Ease.InOutFlash));
                
                mySequence.Append(go.transform.DOMove(endPosition, 0.5f).SetEase(Ease.InOutFlash));

                // Destruction is scheduled for the sequence's total length, so each particle
                // disappears on reaching the icon.
                GameObject.Destroy(go, mySequence.Duration());
            }
        }

        /// <summary>
        /// Walks up the hierarchy recursively and requires a Canvas on the item or one of its
        /// ancestors.
        /// </summary>
        private Canvas findCanvasInParents (Transform item) {
            if (item.GetComponent<Canvas>() == null) {
                return findCanvasInParents(item.parent);
            }
            
            return item.GetComponent<Canvas>();
        }
    }
}
