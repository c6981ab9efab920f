/*
 * Runs a timed betting question: the player changes a bet in steps of 10 and picks one answer
 * before a 10-second countdown ends, then sees the vote tally. Setup stores and shows the question
 * and its answers. Init resets the round on top of ScreenSelect.Init. Update runs the countdown
 * first, and once it has ended it drives the alert fade and the result animation. Answer takes the
 * vote count for each answer, treats the most-voted answer as correct and shows won, lost or no
 * bet. FillAnswer draws every bar at a given animation ratio, so Answer sets the empty state and
 * Update grows it to the full tally.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
    /// <summary>
    /// Adds the bet and the result banner to the answer bars, timer and selection state it
    /// inherits.
    /// </summary>
    public class ScreenQuestion : ScreenSelect
    {
        [SerializeField] private Text textYourBet;
        [SerializeField] private Text textBetAmount;
        [SerializeField] private GameObject goBetDecrease;
        [SerializeField] private GameObject goBetIncrease;
        [SerializeField] private Text textPoints;
        [SerializeField] private Image imageCorrect;
        [SerializeField] private Text textCorrect;
        [SerializeField] private Sprite spriteCorrect;
        [SerializeField] private Sprite spriteIncorrect;
        [SerializeField] private Color colorCorrect;
        [SerializeField] private Color colorIncorrect;
        [SerializeField] private Color colorBet;

        /// <summary>
        /// Points staked on the chosen answer. Init starts it at 30, the buttons move it by 10 and
        /// it never goes below 0. Once results arrive it is shown as +bet or -bet on the chosen
        /// answer.
        /// </summary>
        private int bet;

        private int questionNo;
        private string question;
        private List<string> answers;

        /// <summary>
        /// Set by Answer. Update only runs the result animation after this is set, so the bars
        /// never grow before vote counts exist.
        /// </summary>
        private bool isResultReceived;

        /// <summary>
        /// Seconds elapsed in the 0.4-second result animation; the animation stops once this
        /// reaches 0.4.
        /// </summary>
        private float timeAnswerFillAnim;
        /// <summary>
        /// Index of the answer with the most votes, chosen in Answer and compared with
        /// selectedAnswer to decide won or lost.
        /// </summary>
        private int correctAnswer;

        public override void Init()
        {
            // Set before base.Init because the base copies maxTime into timeLeft. Swapping the two
            // lines would start the countdown from the previous value.
            maxTime = 10;
            base.Init();
            bet = 30;
            textBetAmount.text = bet.ToString();

            // base.Init blanks the question text, so it is written back here from the text stored
            // by Setup.
            textQuestion.text = question;
            textYourBet.text = "YOUR BET";
            textPoints.text = string.Empty;
            goBetDecrease.SetActive(true);
            goBetIncrease.SetActive(true);

            timeAnswerFillAnim = 0;
            isResultReceived = false;

            textYourBet.color = colorBet;
            textBetAmount.color = colorBet;
            textPoints.color = colorBet;
            // The result banner stays hidden until Answer shows it.
            imageCorrect.gameObject.SetActive(false);
        }

        private void Update()
        {
            // Two phases: the countdown runs while time remains, and the alert fade and result
            // animation run after that. Results that arrive early therefore only animate once the
            // timer has ended.
            if (timeLeft > 0)
            {
                timeLeft -= Time.deltaTime;
                // Checked again after subtracting, so the frame that crosses zero runs the
                // time's-up branch exactly once. Every later frame goes to the outer else.
                if (timeLeft > 0)
                {
                    // Rounded up, so 9.2 seconds left shows as 10s and the label reads 1s until
                    // time runs out.
                    textTimeLeft.text = string.Format("{0}s", Mathf.CeilToInt(timeLeft));
                    imageCircGradient.fillAmount = timeLeft / maxTime;
                }
                else
                {
                    textTimeLeft.text = "Time's up!";
                    imageCircGradient.fillAmount = 0;
                    cgAlert.alpha = 1f;
                    goBetDecrease.SetActive(false);
                    goBetIncrease.SetActive(false);
                    // With no answer chosen there is no bet to report, so the bet labels are
                    // blanked.
                    if (selectedAnswer == -1)
                    {
                        textYourBet.text = string.Empty;
                        textBetAmount.text = string.Empty;
                        textPoints.text = string.Empty;
                    }
                }
            }
            else
            {
                timeAlertAnim += Time.deltaTime;
                // The alert stays fully visible for one second after time runs out, then fades
                // linearly over 0.4 seconds. At 1.2 seconds the alpha is 1 - 0.2 * 2.5 = 0.5.
                if (timeAlertAnim < 1)
                {
                    cgAlert.alpha = 1;
                }
                else if (timeAlertAnim < 1.4f)
                {
                    cgAlert.alpha = 1f - (timeAlertAnim - 1f) * 2.5f;
                }
                else
                {
                    cgAlert.alpha = 0;
                }

                // animate result
                if (isResultReceived && timeAnswerFillAnim < 0.4f)
                {
                    timeAnswerFillAnim += Time.deltaTime;
                    if (timeAnswerFillAnim >= 0.4f)
                    {
                        // The last frame uses the exact tally, so the final step never leaves a
                        // bar partly filled.
                        FillAnswer(1);
                    }
                    else
                    {
                        // Square-root easing makes the bars grow fast and then slow down. At 0.1
                        // seconds the ratio is sqrt(0.25) = 0.5, which is already half the final
                        // fill.
                        FillAnswer(Mathf.Sqrt(timeAnswerFillAnim / 0.4f));
                    }
                }
            }
        }

        public void OnClickBetDecrease()
        {
            // The bet is locked once time has run out.
            if (timeLeft <= 0)
            {
                return;
            }
            bet = Mathf.Max(bet - 10, 0);
            textBetAmount.text = bet.ToString();
        }

        public void OnClickBetIncrease()
        { 
            if (timeLeft <= 0)
            {
                return;
            }
            bet += 10;
            textBetAmount.text = bet.ToString();
        }

        public void OnClickAnswer(int index)
        {
            // Only the first pick counts, and only before time is up. The index is not
            // range-checked, so it must match an existing answer bar.
            if (timeLeft <= 0 || selectedAnswer != -1)
            {
                return;
            }
            selectedAnswer = index;
            HighlightSelectedAnswer();
        }

        public void Setup(int questionNo, string question, List<string> answers)
        {
            this.questionNo = questionNo;
            this.question = question;
            this.answers = answers;
            textQuestionNo.text = string.Format("Question {0}", questionNo);
            textQuestion.text = question;
            // Reads answers by each label index, so answers must hold at least textAnswers.Length
            // entries. The plain and masked label get the same text so the two stay in step.
            for (int i = 0, c = textAnswers.Length; i < c; i++)
            {
                textAnswers[i].text = answers[i];
                textAnswersMasked[i].text = answers[i];
            }
        }

        /// <summary>
        /// Needs one count per answer bar, because FillAnswer reads numVotes at every bar index.
        /// </summary>
        public void Answer(List<int> numVotes)
        {
            this.numVotes = numVotes;
            totalNumVotes = 0;
            int maxChoice = 0;
            for (int i = 0, c = numVotes.Count; i < c; i++)
            {
                totalNumVotes += numVotes[i];
                // The strict comparison keeps the first of tied answers. Votes 3, 7, 7, 1 give a
                // total of 18 and a correctAnswer of 1.
                if (maxChoice < numVotes[i])
                {
                    maxChoice = numVotes[i];
                    correctAnswer = i;
                }
            }

            // Show result
            if (selectedAnswer != -1)
            {
                textBetAmount.text = bet.ToString();
                if (selectedAnswer == correctAnswer)
                {
                    textYourBet.text = "YOU WON";
                    textPoints.text = "POINTS";
                    textYourBet.color = colorCorrect;
                    textBetAmount.color = colorCorrect;
                    textPoints.color = colorCorrect;
                    textPlusPoints[selectedAnswer].color = colorCorrect;
                    imageCorrect.gameObject.SetActive(true);
                    imageCorrect.sprite = spriteCorrect;
                    textCorrect.text = "CORRECT!";
                }
                else
                {
                    textYourBet.text = "YOU LOST";
                    textPoints.text = "POINTS";
                    textYourBet.color = colorIncorrect;
                    textBetAmount.color = colorIncorrect;
                    textPoints.color = colorIncorrect;
                    textPlusPoints[selectedAnswer].color = colorIncorrect;
                    imageCorrect.gameObject.SetActive(true);
                    imageCorrect.sprite = spriteIncorrect;
                    textCorrect.text = "INCORRECT!";
                }
            }
            else
            {
                // With no pick the bet labels stay blank, and the banner shows the incorrect
                // sprite with NO BET!.
                textYourBet.text = string.Empty;
                textBetAmount.text = string.Empty;
                textPoints.text = string.Empty;
                imageCorrect.gameObject.SetActive(true);
                imageCorrect.sprite = spriteIncorrect;
                textCorrect.text = "NO BET!";
            }
            // Draws every bar empty now; Update then grows the bars over 0.4 seconds.
            FillAnswer(0);

            // Animate answer later
            isResultReceived = true;
        }

        /// <summary>
        /// Sets every bar to animRatio (0 to 1) of its final state. The shown count, the fill, the
        /// mask width and the right-side cap all scale together.
        /// </summary>
        private void FillAnswer(float animRatio)
        {
            for (int i = 0, c = textAnswers.Length; i < c; i++)
            {
                var numVotesAnim = Mathf.RoundToInt(animRatio * numVotes[i]);
                string numVotesText = numVotesAnim.ToString();
                textNumVotesMasked[i].text = numVotesText;
                textNumVotes[i].text = numVotesText;
                // The bar's share of all votes, or 0 when nobody voted so the division never runs
                // on zero. With 7 of 18 votes at ratio 1 the fill is about 0.389.
                float fillAmount = totalNumVotes > 0 ? animRatio * numVotes[i] / totalNumVotes : 0f;
                imageAnswerFills[i].fillAmount = fillAmount;
                // The mask width moves between maskWidthMin and maskWidthMax. With 100 and 500, a
                // fill of 0.389 gives a width of about 255.6.
                maskAnswers[i].sizeDelta = new Vector2(maskWidthMin + (maskWidthMax - maskWidthMin) * fillAmount, maskAnswers[i].sizeDelta.y);
                // The right-side cap is placed at the end of the fill: the fill image's width
                // times fillAmount.
                imageAnswerSideRights[i].rectTransform.anchoredPosition = new Vector2(imageAnswerFills[i].rectTransform.sizeDelta.x * fillAmount, 0);
                if (i == selectedAnswer)
                {
                    var numPoints = 0;
                    if (selectedAnswer == correctAnswer)
                    {
                        // The points count up with the animation, so a bet of 30 at ratio 0.5
                        // shows +15. A loss shows the same number with a minus sign.
                        numPoints = Mathf.RoundToInt(animRatio * bet);
                        string plusPointsText = string.Format("+{0}", numPoints);
                        textPlusPointsMasked[i].text = plusPointsText;
                        textPlusPoints[i].text = plusPointsText;
                    }
                    else
                    {
                        numPoints = Mathf.RoundToInt(animRatio * bet);
                        string plusPointsText = string.Format("-{0}", numPoints);
                        textPlusPointsMasked[i].text = plusPointsText;
                        textPlusPoints[i].text = plusPointsText;
                    }
                    imageAnswerSideLefts[i].color = colorAnswer0;
                    // The right cap's colour moves from colorAnswer0 toward colorAnswer1 as the
                    // fill grows. The three-argument Color gives an alpha of 1.
                    imageAnswerSideRights[i].color = new Color(colorAnswer0.r + (colorAnswer1.r - colorAnswer0.r) * fillAmount, colorAnswer0.g + (colorAnswer1.g - colorAnswer0.g) * fillAmount, colorAnswer0.b + (colorAnswer1.b - colorAnswer0.b) * fillAmount);
                    imageAnswerFills[i].color = new Color(1, 1, 1);
                    imageAnswerFills[i].sprite = spriteAnswerFillGradient;
                    textAnswersMasked[i].color = colorTextAnswerLight;
                    textNumVotesMasked[i].color = colorTextAnswerLight;
                    textPlusPointsMasked[i].color = colorTextAnswerLight;
                }
                else
                {
                    // Answers the player did not pick use the flat fill colour and dark text.
                    imageAnswerSideLefts[i].color = colorAnswerFill;
                    imageAnswerSideRights[i].color = colorAnswerFill;
                    imageAnswerFills[i].color = colorAnswerFill;
                    imageAnswerFills[i].sprite = spriteAnswerFillWhite;
                    textAnswersMasked[i].color = colorTextAnswerDark;
                    textNumVotesMasked[i].color = colorTextAnswerDark;
                    textPlusPointsMasked[i].color = colorTextAnswerDark;
                }
            }            
        }
    }
}
