/*
 * Holds an account's personal and passport details, checking each text and date field in its
 * setter and throwing an ArgumentException whose message and parameter name are snake_case keys
 * when the check fails. Passport country and document type are stored as ids into lookup
 * dictionaries given to the constructor, and PassportCountry and DocTitle translate between those
 * ids and their display text. ClearData resets the fields without going through the setters, then
 * raises PropertyChanged under the same snake_case keys. AreAllFieldsValid runs every field check
 * at once.
 */
using System;
using System.Collections.Generic;
using Core.BL.Managers;
using Core.DL;
using System.Linq;
using System.ComponentModel;

namespace Core.BL
{
	public class AccountDocsDetails : INotifyPropertyChanged
	{
		public Dictionary<long,string> Countries{get; protected set;}

		public Dictionary<long,string> DocTypes{get; protected set;}

		long _idPassportCountry=0;
		public long IdPassportCountry
		{
			get{ return _idPassportCountry; }
			set{_idPassportCountry=value;}
		}

		long _idDocType=0;
		public long IdDocType
		{
			get{ return _idDocType; }
			set{_idDocType=value;}
		}

		string _firstName="";
		public string FirstName
		{
			get{ return _firstName; }
			// The value is stored before the check runs, so after the exception the rejected value
			// (null or "") still sits in the field and IsFirstNameValid keeps reporting false.
			set
			{
				_firstName=value;
				if(!IsFirstNameValid())
					throw new ArgumentException ("incorrect_first_name","first_name");
			}
		}	

		string _secondName="";
		public string SecondName
		{
			get{ return _secondName; }
			set
			{
				_secondName=value;
				if(!IsSecondNameValid())
					throw new ArgumentException ("incorrect_second_name","second_name");

			}
		}	
			
		string _lastName="";
		public string LastName
		{
			get{ return _lastName; }
			set
			{
				_lastName=value;
				if(!IsLastNameValid())
					throw new ArgumentException ("incorrect_last_name","last_name");

			}
		}
		/// <summary>
		/// Starting at DateTime.Now leaves the birth date invalid until it is set to some other
		/// day, because IsBirthDateValid rejects today's date.
		/// </summary>
		DateTime _birthDate=DateTime.Now;
		public DateTime BirthDate
		{
			get{ return _birthDate; }
			set
			{
				_birthDate=value;
				if(!IsBirthDateValid())
					throw new ArgumentException ("incorrect_birth_date","birth_date");
			}
		}

		DateTime _passportDate=DateTime.Now;
		public DateTime PassportDate
		{
			get{ return _passportDate; }
			set
			{
				_passportDate=value;
				if(!IsPassportDateValid())
					throw new ArgumentException ("incorrect_passport_date","passport_date");
			}
		}

		string _passportSeries="";
		public string PassportSeries
		{
			get{ return _passportSeries; }
			set
			{
				_passportSeries=value;
				if(!IsPassportSeriesValid())
					throw new ArgumentException ("incorrect_passport_series","passport_series");
			}
		}

		string _passportNumber="";
		public string PassportNumber
		{
			get{ return _passportNumber; }
			set
			{
				_passportNumber = value;
				if (!IsPassportNumberValid())
					throw new ArgumentException("incorrect_passport_number", "passport_number");
				
			}
		}

		string _passportIssued="";

		public string PassportIssued
		{
			get{ return _passportIssued; }
			set
			{
				_passportIssued=value;
				if(!IsPassportIssuedValid())
					throw new ArgumentException ("incorrect_passport_issued","passport_issused");
			}
		}

		/// <summary>
		/// Fields are written directly because the setters would throw on the empty strings and
		/// today's dates assigned here.
		/// </summary>
		public void ClearData()
		{
			_firstName="";
			_secondName="";
			_lastName="";
			_birthDate=DateTime.Now;
			_passportNumber="";
			_passportIssued="";
			_passportDate=DateTime.Now;
			_passportSeries="";

			// The event names are the same keys used as parameter names in the setters'
			// exceptions, including "passport_issused".
			if(PropertyChanged!=null)
			{
				PropertyChanged(this,new PropertyChangedEventArgs("first_name"));
				PropertyChanged(this,new PropertyChangedEventArgs("second_name"));
				PropertyChanged(this,new PropertyChangedEventArgs("last_name"));
				PropertyChanged(this,new PropertyChangedEventArgs("birth_date"));
				PropertyChanged(this,new PropertyChangedEventArgs("passport_date"));
				PropertyChanged(this,new PropertyChangedEventArgs("passport_series"));
				PropertyChanged(this,new PropertyChangedEventArgs("passport_number"));
				PropertyChanged(this,new PropertyChangedEventArgs("passport_issused"));
			}
		}

		/// <summary>
		/// Getter returns null when the current id is not a key in Countries.
		/// </summary>
		public string PassportCountry
		{
			get
			{
				if(Countries!=null&&Countries.ContainsKey(IdPassportCountry))
					return Countries [IdPassportCountry];
				else
					return null;
			}
			// Setter selects the first key whose text equals the value; unknown text, or Countries
			// being null, resets the id to 0.
			set
			{
				if(Countries!=null&&Countries.ContainsValue(value))
					IdPassportCountry=Countries.FirstOrDefault(a=>a.Value==value).Key;
				else 
					IdPassportCountry=0;
			}	
		}
			
		public bool IsFirstNameValid()
		{
			return !String.IsNullOrEmpty(FirstName);			
		}

		public bool IsSecondNameValid()
		{
			return !String.IsNullOrEmpty(SecondName);			
		}

		public bool IsLastNameValid()
		{
			return !String.IsNullOrEmpty(LastName);			
		}

		public bool IsPassportSeriesValid()
		{
			return !String.IsNullOrEmpty(PassportSeries);			
		}

		public bool IsPassportNumberValid()
		{
			return !String.IsNullOrEmpty(PassportNumber);
		}


		public bool IsPassportIssuedValid()
		{
			return !String.IsNullOrEmpty(PassportIssued);
		}


		/// <summary>
		/// Dates are compared as short-date strings, so time of day is ignored. A passport date set
		/// to 15:00 today still fails, because its string equals today's. DateTime.MinValue fails
		/// the second test, while past and future days both pass.
		/// </summary>
		public bool IsPassportDateValid()
		{
			return PassportDate.ToShortDateString()!=DateTime.Now.ToShortDateString()
				&& PassportDate.ToShortDateString()!=default(DateTime).ToShortDateString(); 
		}


		public bool IsBirthDateValid()
		{
			return BirthDate.ToShortDateString()!=DateTime.Now.ToShortDateString()
				&& BirthDate.ToShortDateString()!=default(DateTime).ToShortDateString(); 
		}
			
		public long uid{ get; set;}

		/// <summary>
		/// Per document (keyed as in the upload list): its fields, such as "Status", which becomes "Uploaded" once the
		/// upload went through.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> Documents { get; protected set; } = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Works like PassportCountry: the getter returns null for an id not in DocTypes, and the
		/// setter maps text to its first matching key or to 0.
		/// </summary>
		public string DocTitle
		{
			get
			{
				bool containsId= DocTypes!=null && DocTypes.ContainsKey(IdDocType);
				return containsId ? DocTypes [IdDocType] : null;

			}
			set
			{
				bool containsValue=DocTypes!=null&&DocTypes.ContainsValue(value);
				if(containsValue)
					IdDocType=DocTypes.FirstOrDefault(a=>a.Value==value).Key;
				else 
					IdDocType=0;
			}	
		}

		/// <summary>
		/// The first key enumerated becomes the initial country and document type. With a null or
		/// empty dictionary the id stays 0, and the matching text property returns null.
		/// </summary>
		public AccountDocsDetails(Dictionary<long,string> Countries,long uid,Dictionary<long,string> DocTypes)
		{
			this.Countries = Countries;
			this.uid=uid;
			this.DocTypes=DocTypes;

			if(Countries!=null)
			{
				if(Countries.Count>0)	
					IdPassportCountry=Countries.Keys.First ();
			}

			if(DocTypes!=null)
			{
				if(DocTypes.Count>0)	
					IdDocType=DocTypes.Keys.First ();
			}

		}

		/// <summary>
		/// The &amp;&amp; operators short-circuit, so evaluation stops at the first failing check.
		/// The result only reports validity and throws nothing.
		/// </summary>
		public bool AreAllFieldsValid()
		{
			return IsBirthDateValid() && IsFirstNameValid() && IsLastNameValid() && IsPassportDateValid() && IsPassportIssuedValid()
			&& IsPassportNumberValid() && IsPassportSeriesValid() && IsSecondNameValid();
		}
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
