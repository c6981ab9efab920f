/*
 * Shows a user's profile and lets the signed-in user edit their own. Awake caches the starting
 * layout, and Setup rebuilds the view from the isMe and isEditing flags and the given User,
 * placing the video and one-liner blocks from those cached positions. The change handlers write
 * accepted edits into that same User object. OnClickEditSave sends gender and one-liner changes
 * through SwaggerWrapper, then calls Setup again with the edit flag flipped.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Swagger;

namespace Catch.Ui
{
	public partial class ScreenProfile : UiScreen
	{
		[SerializeField]
		private ScrollRect scrollRect;

		[SerializeField]
		private GameObject goEditSave;
		[SerializeField]
		private Text textEditSave;

		[SerializeField]
		private RawImage imageProfile;

		[SerializeField]
		private Text textName;
		[SerializeField]
		private Button buttonName;
		[SerializeField]
		private GameObject underlineName;
		[SerializeField]
		private InputField inputName;

		[SerializeField]
		private Dropdown dropdownSex;
		[SerializeField]
		private GameObject arrowSex;

		[SerializeField]
		private Text textLocation;
		[SerializeField]
		private Button buttonLocation;
		[SerializeField]
		private GameObject underlineLocation;
		[SerializeField]
		private InputField inputLocation;

		[SerializeField]
		private Text textIntroduce;

		[SerializeField]
		private RectTransform rectVideo;
		[SerializeField]
		private Text textTitleVideo;
		[SerializeField]
		private RectTransform rectPlayVideo;
		[SerializeField]
		private Text textPlayVideo;
		[SerializeField]
		private RectTransform rectUploadVideo;
		[SerializeField]
		private Text textUploadVideo;

		[SerializeField]
		private RectTransform rectOneLiner;
		[SerializeField]
		private Text textTitleOneLiner;
		[SerializeField]
		private Text textOneLiner;
		[SerializeField]
		private InputField inputOneLiner;

		private float heightIntroduce;
		private Vector2 ancposVideo;
		private Vector2 ancposOneLiner;
		private Vector2 ancposPlayVideo;
		private Vector2 ancposUploadVideo;

		private bool isMe;
		private bool isEditing;
		private User user;

		/// <summary>
		/// Caches the designer-set positions before Setup moves anything. Each Setup then places
		/// blocks from the same starting points rather than from wherever the previous call left
		/// them.
		/// </summary>
		private void Awake()
		{
			heightIntroduce = textIntroduce.rectTransform.sizeDelta.y;

			ancposVideo = rectVideo.anchoredPosition;
			ancposOneLiner = rectOneLiner.anchoredPosition;
			ancposPlayVideo = rectPlayVideo.anchoredPosition;
			ancposUploadVideo = rectUploadVideo.anchoredPosition;
		}

		/// <summary>
		/// Drops the static SwaggerWrapper subscription so the event no longer calls into a
		/// destroyed screen.
		/// </summary>
		private void OnDestroy()
		{
			SwaggerWrapper.OnLocations -= OnLocations;
		}

		/// <summary>
		/// Requests locations only when none are cached. Unlike Setup, it does not subscribe to the
		/// result.
		/// </summary>
		public override void Init()
		{
			if (SwaggerWrapper.GetLocations() == null)
			{
				SwaggerWrapper.Locations();
			}
		}

		/// <summary>
		/// Must run after Awake, because placement uses the cached positions. user must not be
		/// null, since its fields are read unconditionally.
		/// </summary>
		public void Setup(bool isMe, bool isEditing, User user)
		{
			this.user = user;

			this.isMe = isMe;
			this.isEditing = isEditing;

			goEditSave.SetActive(isMe);
			textEditSave.text = "EDIT";

			// Only the owner in edit mode gets interactive gender and location controls and the
			// one-liner input. Every other case shows read-only text.
			if (isMe && isEditing)
			{
				textName.gameObject.SetActive(true);
				underlineName.SetActive(false);
				buttonName.interactable = true;
				inputName.gameObject.SetActive(false);
				//
				dropdownSex.interactable = true;
				arrowSex.SetActive(true);
				//
				textLocation.gameObject.SetActive(true);
				underlineLocation.SetActive(true);
				buttonLocation.interactable = true;
				inputLocation.gameObject.SetActive(false);
				//
				textOneLiner.gameObject.SetActive(false);
				inputOneLiner.gameObject.SetActive(true);
			}
			else
			{
				textName.gameObject.SetActive(true);
				underlineName.SetActive(false);
				buttonName.interactable = false;
				inputName.gameObject.SetActive(false);
				//
				dropdownSex.interactable = false;
				arrowSex.SetActive(false);
				//
				textLocation.gameObject.SetActive(true);
				underlineLocation.SetActive(false);
				buttonLocation.interactable = false;
				inputLocation.gameObject.SetActive(false);
				//
				textOneLiner.gameObject.SetActive(true);
				inputOneLiner.gameObject.SetActive(false);
			}


			textName.text = user.userName;
			textLocation.text = user.location;
			// The dropdown is zero-based while gender is stored one-based, so gender 2 selects
			// option index 1. OnChangeSex and OnClickEditSave add the 1 back.
			dropdownSex.value = user.gender - 1;
			textOneLiner.text = string.Format("\"{0}\"", user.oneLiner);
			inputOneLiner.text = user.oneLiner;

			if (isMe)
			{
				textIntroduce.gameObject.SetActive(true);

				rectVideo.gameObject.SetActive(true);
				rectOneLiner.gameObject.SetActive(true);
				rectVideo.anchoredPosition = ancposVideo;
				rectOneLiner.anchoredPosition = ancposOneLiner;

				rectPlayVideo.gameObject.SetActive(true);

				// In edit mode the play and upload buttons sit at their cached positions.
				// Otherwise upload is hidden and play moves to x 0 at its cached height.
				if (isEditing)
				{
					rectUploadVideo.gameObject.SetActive(true);

					rectPlayVideo.anchoredPosition = ancposPlayVideo;
					rectUploadVideo.anchoredPosition = ancposUploadVideo;
				}
				else
				{
					rectUploadVideo.gameObject.SetActive(false);

					rectPlayVideo.anchoredPosition = new Vector2(0, ancposPlayVideo.y);
				}
			}
			else
			{
				// Another user's profile hides the introduction text, so the first visible block
				// takes the video block's cached position offset by that text's current height.
				// Without a video, the one-liner moves into that slot and is shown even when
				// empty.
				textIntroduce.gameObject.SetActive(false);

				//video
				if (string.IsNullOrEmpty(user.linkVideo))
				{
					rectVideo.gameObject.SetActive(false);
					rectOneLiner.gameObject.SetActive(true);
					rectOneLiner.anchoredPosition = new Vector2(ancposVideo.x, ancposVideo.y - textIntroduce.rectTransform.sizeDelta.y);
				}
				else
				{
					rectVideo.gameObject.SetActive(true);
					rectVideo.anchoredPosition = new Vector2(ancposVideo.x, ancposVideo.y - textIntroduce.rectTransform.sizeDelta.y);

					rectUploadVideo.gameObject.SetActive(false);

					rectPlayVideo.anchoredPosition = new Vector2(0, ancposPlayVideo.y);

					//one-liner
					if (string.IsNullOrEmpty(user.oneLiner))
					{
						rectOneLiner.gameObject.SetActive(false);
					}
					else
					{
						rectOneLiner.gameObject.SetActive(true);
						rectOneLiner.anchoredPosition = new Vector2(ancposOneLiner.x, ancposOneLiner.y - textIntroduce.rectTransform.sizeDelta.y);
					}
				}
			}

			// The picture downloads asynchronously, and only a successful download replaces the
			// texture. On failure the previous texture stays.
			if (!string.IsNullOrEmpty(user.linkProfilePic))
			{
				ImageDownload.Download(user.linkProfilePic, (success, texture) => 
				{
					if (success)
					{
						imageProfile.texture = texture;
					}
				});
			}

			//
			if (isMe && SwaggerWrapper.GetLocations() == null)
			{
				SwaggerWrapper.Locations();
				// Removing before adding keeps one subscription over repeated Setups; OnLocations
				// unsubscribes itself.
				SwaggerWrapper.OnLocations -= OnLocations;
				SwaggerWrapper.OnLocations += OnLocations;
			}
		}

		/// <summary>
		/// Only the owner can toggle modes. Leaving edit mode compares the dropdown and one-liner
		/// input against the server's copy of the user, and sends an update only when one differs;
		/// the two middle request arguments are null. Setup then runs with isEditing flipped.
		/// </summary>
		public void OnClickEditSave()
		{
			if (!isMe)
			{
				return;
			}

			if (isEditing)
			{
				IO.Swagger.Model.User userCurrent = SwaggerWrapper.GetUser ();
				if (userCurrent != null)
				{
					//only update profile if there are changes
					if(((IO.Swagger.Model.User.GenderEnum)(dropdownSex.value + 1)) != userCurrent.Gender || userCurrent.OneLiner != inputOneLiner.text)
					{
						SwaggerWrapper.UpdateProfile (new IO.Swagger.Model.UpdateProfile (  
							(IO.Swagger.Model.UpdateProfile.GenderEnum)(dropdownSex.value + 1),
							null,
							null,
							inputOneLiner.text
						));
					}
				}
			}

			// toggle UI
			Setup(isMe, !isEditing, user);
			// isEditing now holds the flipped value set by Setup. This label overrides the EDIT
			// that Setup always writes, so it reads SAVE while editing.
			if (isEditing)
			{
				textEditSave.text = "SAVE";
			}
			else
			{
				textEditSave.text = "EDIT";
			}
		}

		public void OnClickName()
		{
		}

		public void OnChangeName()
		{
			if (!isMe || !isEditing)
			{
				return;
			}

			// Names of two characters or fewer are rejected and the previous name is shown again.
			// For example, "Al" keeps the old value, while "Ali" is accepted.
			if (inputName.text.Length > 2)
			{
				user.userName = inputName.text;
			}

			textName.text = user.userName;
			textName.gameObject.SetActive(true);
			inputName.gameObject.SetActive(false);
		}

		public void OnChangeSex()
		{
			if (!isMe || !isEditing)
			{
				return;
			}

			// Stores the one-based gender in the local user only. Nothing is sent until
			// OnClickEditSave.
			user.gender = dropdownSex.value + 1;
		}

		public void OnClickLocation()
		{
			if (!isMe || !isEditing)
			{
				return;
			}

			// Swaps the location label for a prefilled input and focuses it so typing starts at
			// once. OnChangeLocation swaps them back.
			inputLocation.text = user.location;
			textLocation.gameObject.SetActive(false);
			inputLocation.gameObject.SetActive(true);
			inputLocation.Select();
			inputLocation.ActivateInputField();
		}

		public void OnChangeLocation()
		{
			if (!isMe || !isEditing)
			{
				return;
			}

			// Uses the same three-character minimum as the name; shorter input leaves
			// user.location unchanged.
			if (inputLocation.text.Length > 2)
			{
				user.location = inputLocation.text;
			}

			textLocation.text = user.location;
			textLocation.gameObject.SetActive(true);
			inputLocation.gameObject.SetActive(false);
		}

		public void OnClickUploadVideo()
		{
			// Opens the device camera through NativeCamera to record a video of at most 10
			// seconds. The result is delivered to OnVideoRecorded.
			NativeCamera.RecordVideo(OnVideoRecorded, NativeCamera.Quality.Default, 10, 0L);
		}

		public void OnChangeOneLiner()
		{
			if (!isMe || !isEditing)
			{
				return;
			}

			// Updates the local user only for three or more characters. The input field keeps
			// whatever was typed.
			if (inputOneLiner.text.Length > 2)
			{
				user.oneLiner = inputOneLiner.text;
			}
		}
	}
}
