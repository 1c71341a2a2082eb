/*
 * Holds one account's profile data and checks it as it is set. Login, e-mail, city and address
 * setters store the value and then validate it. Name setters reject blank input only when the
 * value changes. Country and document type are kept as ids and translated to and from display text
 * through the two lookup dictionaries given to the constructor. AreAllFieldsValid re-runs the
 * field checks together.
 */
namespace Core.BL {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	public class AccountDetails
	{
		#region Enums

		/// <summary>
		/// FEMALE is 0 and MALE is 1, so a new instance reports FEMALE until Gender is set.
		/// </summary>
		public enum GenderEnum : int
		{
			FEMALE,
			MALE
		}

		#endregion Enums

		#region Fields

		/// <summary>
		/// Lookup tables from id to display text, supplied by the caller; Country, SecondDocTitle
		/// and DocType read them on every access.
		/// </summary>
		private Dictionary<long, string> countries;
		private Dictionary<long, string> secondDocTypes;

		private long id;
		private long idCurrency;
		private long idCountry;
		private long idDocType;
		private GenderEnum gender;
		private long idLang;
		private string upload;
		private bool subscribedNews;
		private string secondDocNumber;
		private DateTime passportDate;
		private string login;
		private string firstName;
		private string secondName;
		private string lastName;
		private string email;
		private string city;
		private string adress;
		private string phone;
		private string phonePass;

		#endregion Fields

		#region Properties

		public Dictionary<long, string> Countries
		{
			get { return this.countries; }
			protected set { this.countries = value; }
		}

		public Dictionary<long, string> SecondDocTypes
		{
			get { return this.secondDocTypes; }
			protected set { this.secondDocTypes = value; }
		}

		#endregion Properties

		#region Data Properties

		public long Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public long IdCurrency
		{
			get { return this.idCurrency; }
			set { this.idCurrency = value; }
		}

		public long IdCountry
		{
			get { return this.idCountry; }
			set { this.idCountry = value; }
		}

		public long IdDocType
		{
			get { return this.idDocType; }
			set { this.idDocType = value; }
		}

		public GenderEnum Gender
		{
			get { return this.gender; }
			set { this.gender = value; }
		}

		public long IdLang 
		{
			get { return this.idLang; }
			set { this.idLang = value; }
		}

		public string Upload
		{
			get { return this.upload; }
			set { this.upload = value; }
		}

		public bool SubscribedToNews
		{
			get { return this.subscribedNews; }
			set { this.subscribedNews = value; }
		}

		public string SecondDocNumber
		{
			get { return this.secondDocNumber; }
			set { this.secondDocNumber = value; }
		}

		public DateTime PassportDate
		{
			get { return this.passportDate; }
			set 
			{ 
				// The comparison only skips a same-value write; the field starts at
				// DateTime.MinValue.
				if (this.passportDate != value)
				{
					this.passportDate = value;
				}
			}
		}

		public string Login
		{
			get { return this.login; }
			set 
			{ 
				// The value is stored before the check, so a rejected login still remains in the
				// field when the ArgumentException is thrown.
				this.login = value;
				if (!IsLoginValid())
				{
					throw new ArgumentException("Login must be valid", "ExceptionLoginMustBeValid");
				}
			}
		}

		public bool IsLoginValid()
		{
			// IsNullOrWhiteSpace runs first, so null, "" and "   " return false before the regex
			// is built.
			if (string.IsNullOrWhiteSpace(Login))
			{
				return false;
			}
			// Accepts one or more Latin or Cyrillic letters, digits, apostrophes, spaces, dots,
			// hyphens or underscores; "ivan_1" passes, "ivan@1" fails.
			Regex regex = new Regex(@"^[a-zA-Zа-яА-Я0-9' \.'\-'_]+$");
			return regex.Match(Login).Success;
		}

		public string FirstName
		{
			get { return this.firstName; }
			set
			{
				// Blank input is rejected only when it differs from the current value, so
				// assigning null while the field is still null does not throw.
				if (firstName != value)
				{
					if (string.IsNullOrWhiteSpace(value))
					{
						throw new ArgumentException("First Name must be set", "ExceptionFirstNameMustBeSet");
					}

					firstName = value;
				}
			}
		}

		public string SecondName
		{
			get { return this.secondName; }
			set
			{
				if (secondName != value)
				{
					if (string.IsNullOrWhiteSpace(value))
					{
						throw new ArgumentException("Second Name must be set", "ExceptionSecondNameMustBeSet");
					}

					secondName = value;
				}
			}
		}

		public string LastName
		{
			get { return this.lastName; }
			set
			{
				if (lastName != value)
				{
					if (string.IsNullOrWhiteSpace(value))
					{
						throw new ArgumentException("Last Name must be set", "ExceptionLastNameMustBeSet");
					}

					lastName = value;
				}
			}
		}

		public string Email
		{
			get { return this.email; }
			set 
			{
				// As with Login, the value is kept even when validation fails.
				this.email = value;
				if (!IsEmailValid())
				{
					throw new ArgumentException("E-mail must be valid", "ExceptionEmailMustBeValid");
				}
			}
		}

		public bool IsEmailValid()
		{
			return CoreUtils.Utils.IsEmailValid(Email);
		}

		public string City
		{
			get { return this.city; }
			set 
			{
				this.city = value;
				if (!IsCityValid())
				{
					throw new ArgumentException("City must be valid", "ExceptionCityMustBeValid");
				}
			}
		}

		public bool IsCityValid()
		{
			return !string.IsNullOrWhiteSpace(City);
		}

		public string Adress
		{
			get { return this.adress; }
			set 
			{
				this.adress = value;
				if (!IsAdressValid())
				{
					throw new ArgumentException("Address must be valid", "ExceptionAdressMustBeValid");
				}
			}
		}

		public bool IsAdressValid()
		{
			return !string.IsNullOrWhiteSpace(Adress);
		}

		public string Phone
		{
			get { return this.phone; }
			set
			{
				// No validation is applied to either phone field.
				if (phone != value)
				{
					phone = value;
				}
			}
		}

		public string PhonePass
		{
			get { return this.phonePass; }
			set
			{
				if (phonePass != value)
				{
					phonePass = value;
				}
			}
		}

		#endregion Data Properties

		public AccountDetails(Dictionary<long, string> Countries, Dictionary<long, string> SecondDocTypes)
		{
			this.Countries = Countries;
			this.SecondDocTypes = SecondDocTypes;

			// The default country is the first key the dictionary enumerates; a null or empty
			// dictionary leaves IdCountry at 0.
			if (Countries != null && Countries.Count > 0)
			{
				IdCountry = Countries.Keys.First();
			}
		}

		#region Extra Properties

		public string FullName
		{
			// Null name parts format as empty text, so with only FirstName "Ann" set the result is
			// "Ann  " with two trailing spaces.
			get { return string.Format("{0} {1} {2}", FirstName, SecondName, LastName); }
		}

		public string Country
		{
			get
			{
				if (Countries != null && Countries.ContainsKey(IdCountry))
				{
					return Countries[IdCountry];
				}

				return null;
			}
			set
			{
				// Reverse lookup by display text: with {7:"Spain"}, setting "Spain" gives
				// IdCountry 7. Any unknown text, or a null dictionary, sets 0.
				if (Countries != null && Countries.ContainsValue(value))
				{
					// If several ids share the same text, the first match in enumeration order
					// wins.
					IdCountry = Countries.FirstOrDefault(a => a.Value == value).Key;
					return;
				}
				IdCountry = 0;
			}
		}

		public string SecondDocTitle
		{
			get
			{
				if (SecondDocTypes != null && SecondDocTypes.ContainsKey(IdDocType))
				{
					return SecondDocTypes[IdDocType];
				}

				return null;
			}
			set
			{
				// Uses the same mapping as DocType, so both properties read and write IdDocType
				// identically.
				if (SecondDocTypes != null && SecondDocTypes.ContainsValue(value))
				{
					IdDocType = SecondDocTypes.FirstOrDefault(a => a.Value == value).Key;
					return;
				}
				IdDocType = 0;
			}
		}

		public bool AreAllFieldsValid()
		{
			// Name fields are not checked here; only city, address, e-mail and login decide the
			// result.
			if (IsCityValid() && IsAdressValid() && IsEmailValid())
			{
				return IsLoginValid();
			}
			return false;
		}

		public string DocType
		{
			get
			{
				if (SecondDocTypes != null && SecondDocTypes.ContainsKey(IdDocType))
				{
					return SecondDocTypes[IdDocType];
				}

				return null;
			}
			set
			{
				if (SecondDocTypes != null && SecondDocTypes.ContainsValue(value))
				{
					IdDocType = SecondDocTypes.FirstOrDefault(a => a.Value == value).Key;
					return;
				}
				IdDocType = 0;
			}
		}

		#endregion Extra Properties
	}
}
