/*
 * Holds the plain objects that ApiClient turns to and from JSON with Json.NET: some are read from
 * answers, while Auth, Register and UpdateProfile are sent as bodies. Constructors default every
 * value to null, so partly filled objects are normal, and the nullable enums and numbers use null
 * for a value not given.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
	/// <summary>
	/// No constructor, so reading JSON fills it through its setters; User stays null when the
	/// answer has none.
	/// </summary>
	public class Init
	{
		public User User { get; set; }
		public Quiz Quiz { get; set; }
	}

	public class User
	{
		/// <summary>
		/// No member is 0, so gender is held as a nullable and null means not given; Register and
		/// UpdateProfile declare their own copies with the same numbers, so a cast between them
		/// keeps the meaning.
		/// </summary>
		public enum GenderEnum
		{
			Male = 1,
			Female = 2
		}

		/// <summary>
		/// Json.NET can read through this constructor, matching keys to parameter names, then set
		/// ProfileVideo, Gender, Location and OneLiner, which it lacks, by their setters.
		/// </summary>
		public User(string id = null, string token = null, string name = null, string surname = null, string profilePicture = null)
		{
			Id = id;
			Token = token;
			Name = name;
			Surname = surname;
			ProfilePicture = profilePicture;
		}

		public string Id { get; set; }
		public string Token { get; set; }
		public string Name { get; set; }
		public string Surname { get; set; }
		public string ProfilePicture { get; set; }
		public string ProfileVideo { get; set; }
		public GenderEnum? Gender { get; set; }
		public Location Location { get; set; }
		public string OneLiner { get; set; }
	}

	public class Location
	{
		public Location(string id = null, string name = null)
		{
			Id = id;
			Name = name;
		}

		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class Quiz
	{
		public Quiz(string id = null, string title = null, List<Question> questions = null, string startDate = null, User user1 = null, User user2 = null, string prize = null, string streamLink = null)
		{
			Id = id;
			Title = title;
			Questions = questions;
			StartDate = startDate;
			User1 = user1;
			User2 = user2;
			Prize = prize;
			StreamLink = streamLink;
		}

		public string Id { get; set; }
		public string Title { get; set; }
		public List<Question> Questions { get; set; }
		/// <summary>
		/// Kept as the text received; nothing here parses it.
		/// </summary>
		public string StartDate { get; set; }
		public User User1 { get; set; }
		public User User2 { get; set; }
		public string Prize { get; set; }
		public string StreamLink { get; set; }
	}

	public class Question
	{
		public Question(string text = null, List<Answer> answers = null, int? time = null)
		{
			Text = text;
			Answers = answers;
			Time = time;
		}

		public string Text { get; set; }
		public List<Answer> Answers { get; set; }
		/// <summary>
		/// Seconds into the show.
		/// </summary>
		public int? Time { get; set; }
	}

	public class Answer
	{
		public Answer(string text = null)
		{
			Text = text;
		}

		public string Text { get; set; }
	}

	/// <summary>
	/// Signs in with an email and password, or with a Facebook or Google id and token.
	/// </summary>
	public class Auth
	{
		public Auth(string email = null, string password = null, string facebookId = null, string facebookToken = null, string googleId = null, string googleToken = null, string pushToken = null)
		{
			Email = email;
			Password = password;
			FacebookId = facebookId;
			FacebookToken = facebookToken;
			GoogleId = googleId;
			GoogleToken = googleToken;
			PushToken = pushToken;
		}

		public string Email { get; set; }
		public string Password { get; set; }
		public string FacebookId { get; set; }
		public string FacebookToken { get; set; }
		public string GoogleId { get; set; }
		public string GoogleToken { get; set; }
		public string PushToken { get; set; }

		/// <summary>
		/// Serializes the runtime type, so on a Register it also includes Name, Surname and Gender;
		/// ApiClient makes the same call on a body.
		/// </summary>
		public string ToJson() => JsonConvert.SerializeObject(this);
	}

	/// <summary>
	/// A registration body is the sign-in fields plus name, surname and gender; the first seven
	/// arguments go to Auth.
	/// </summary>
	public class Register : Auth
	{
		public enum GenderEnum
		{
			Male = 1,
			Female = 2
		}

		public Register(string email = null, string password = null, string facebookId = null, string facebookToken = null, string googleId = null, string googleToken = null, string pushToken = null, string name = null, string surname = null, GenderEnum? gender = null)
			: base(email, password, facebookId, facebookToken, googleId, googleToken, pushToken)
		{
			Name = name;
			Surname = surname;
			Gender = gender;
		}

		public string Name { get; set; }
		public string Surname { get; set; }
		public GenderEnum? Gender { get; set; }
	}

	/// <summary>
	/// A field left null is not changed.
	/// </summary>
	public class UpdateProfile
	{
		public enum GenderEnum
		{
			Male = 1,
			Female = 2
		}

		public UpdateProfile(GenderEnum? gender = null, string location = null, string name = null, string oneLiner = null)
		{
			Gender = gender;
			Location = location;
			Name = name;
			OneLiner = oneLiner;
		}

		public GenderEnum? Gender { get; set; }
		/// <summary>
		/// Text here, whereas User.Location is a Location object.
		/// </summary>
		public string Location { get; set; }
		public string Name { get; set; }
		public string OneLiner { get; set; }

		public string ToJson() => JsonConvert.SerializeObject(this);
	}
}
