/*
 * Holds the state and visuals shared by the timed answer screens: per-answer arrays of bars, masks
 * and labels, the countdown fields and the selected answer. Init clears every label, makes the
 * fills and side images transparent and shrinks the masks to zero width. A subclass sets maxTime
 * before calling Init and runs the countdown itself. HighlightSelectedAnswer draws the chosen bar
 * at full width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
    public class ScreenSelect : UiScreen
    {
        [SerializeField] protected Color colorAnswer0;
        [SerializeField] protected Color colorAnswer1;
        [SerializeField] protected Color colorAnswerFill;
        [SerializeField] protected Color colorTextAnswerDark;
        [SerializeField] protected Color colorTextAnswerLight;
        [SerializeField] protected Sprite spriteAnswerFillWhite;
        [SerializeField] protected Sprite spriteAnswerFillGradient;
        [SerializeField] protected Text textTimeLeft;
        [SerializeField] protected Image imageCircGradient;
        [SerializeField] protected CanvasGroup cgAlert;
        [SerializeField] protected Text textQuestionNo;
        [SerializeField] protected Text textQuestion;
        /// <summary>
        /// All per-answer arrays are indexed together by answer number. The loops run to
        /// textAnswers.Length, so every array must be at least that long.
        /// </summary>
        [SerializeField] protected RectTransform[] maskAnswers;
        [SerializeField] protected Image[] imageAnswerFills;
        [SerializeField] protected Image[] imageAnswerSideLefts;
        [SerializeField] protected Image[] imageAnswerSideRights;
        [SerializeField] protected Text[] textAnswers;
        [SerializeField] protected Text[] textNumVotes;
        [SerializeField] protected Text[] textPlusPoints;
        [SerializeField] protected Text[] textAnswersMasked;
        [SerializeField] protected Text[] textNumVotesMasked;
        [SerializeField] protected Text[] textPlusPointsMasked;
        /// <summary>
        /// Mask widths for an empty bar and a full bar; highlighting uses the maximum.
        /// </summary>
        [SerializeField] protected float maskWidthMin;
        [SerializeField] protected float maskWidthMax;

        protected float maxTime;
        protected float timeLeft;
        /// <summary>
        /// -1 means no answer has been chosen; any other value indexes the per-answer arrays.
        /// </summary>
        protected int selectedAnswer;

        protected float timeAlertAnim;

        /// <summary>
        /// Filled by a subclass when vote results arrive; totalNumVotes is their sum.
        /// </summary>
        protected List<int> numVotes;
        protected int totalNumVotes;

        public override void Init()
        {
            selectedAnswer = -1;
            // The countdown starts from whatever maxTime holds at this moment.
            timeLeft = maxTime;

            textQuestionNo.text = string.Empty;
            textQuestion.text = string.Empty;

            timeAlertAnim = 0;

            for (int i = 0, c = textAnswers.Length; i < c; i++)
            {
                textAnswers[i].text = string.Empty;
                textAnswersMasked[i].text = string.Empty;
                textNumVotes[i].text = string.Empty;
                textNumVotesMasked[i].text = string.Empty;
                textPlusPoints[i].text = string.Empty;
                textPlusPointsMasked[i].text = string.Empty;
                textAnswersMasked[i].color = colorTextAnswerDark;
                textNumVotesMasked[i].color = colorTextAnswerDark;
                textPlusPointsMasked[i].color = colorTextAnswerDark;
            }
            foreach (var image in imageAnswerFills)
            {
                // Fully transparent, so no bar shows until an answer is highlighted or the results
                // are drawn.
                image.color = new Color(0, 0, 0, 0);
            }
            foreach (var image in imageAnswerSideLefts)
            {
                image.color = new Color(0, 0, 0, 0);
            }
            foreach (var image in imageAnswerSideRights)
            {
                image.color = new Color(0, 0, 0, 0);
            }
            foreach (var mask in maskAnswers)
            {
                mask.sizeDelta = new Vector2(0, mask.sizeDelta.y);
            }
        }

        protected void HighlightSelectedAnswer()
        {
            imageAnswerSideLefts[selectedAnswer].color = colorAnswer0;
            imageAnswerSideRights[selectedAnswer].color = colorAnswer1;
            imageAnswerFills[selectedAnswer].color = new Color(1, 1, 1);
            imageAnswerFills[selectedAnswer].sprite = spriteAnswerFillGradient;
            textAnswersMasked[selectedAnswer].color = colorTextAnswerLight;
            // A full-width mask shows the whole gradient and the light text for the chosen answer.
            // selectedAnswer must already be a valid index.
            maskAnswers[selectedAnswer].sizeDelta = new Vector2(maskWidthMax, maskAnswers[selectedAnswer].sizeDelta.y);
        }
    }
}
