/*
 * Defines the client-side Zip entity, keyed by its zip code, which holds city, county, state, tax
 * rate and a byte-array stamp. Each setter follows the same order: skip if the value is unchanged,
 * call the partial changing hook, raise the change notice, validate, store, raise the changed
 * notice, then call the partial changed hook. Because validation comes before the store, a value
 * that fails validation and throws leaves the field unchanged and no changed notice is raised.
 * GetIdentity exposes the key so the entity can be matched by zip code.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.DomainServices.Client;

namespace Entities
{
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/Entities")]
    public sealed partial class Zip : Entity
    {
        /// <summary>
        /// Backing fields; the property setters below are the only writers in this file, so going
        /// through the properties keeps notifications and validation in step with stored values.
        /// </summary>
        private string _city;
        private string _county;
        private string _state;
        private decimal _taxRate;
        private byte[] _tstamp;
        private string _zipCode;
        
        public Zip()
        {
            
        }
        
        [DataMember()]
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                // String comparison is by value, so assigning an equal string raises no events and
                // calls no hooks.
                if ((_city != value))
                {
                    this.OnCityChanging(value);
                    this.RaiseDataMemberChanging("City");
                    this.ValidateProperty("City", value);
                    _city = value;
                    this.RaiseDataMemberChanged("City");
                    this.OnCityChanged();
                }
            }
        }
        
        [DataMember()]
        public string County
        {
            get
            {
                return _county;
            }
            set
            {
                if ((_county != value))
                {
                    this.OnCountyChanging(value);
                    this.RaiseDataMemberChanging("County");
                    this.ValidateProperty("County", value);
                    _county = value;
                    this.RaiseDataMemberChanged("County");
                    this.OnCountyChanged();
                }
            }
        }
        
        [DataMember()]
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                if ((_state != value))
                {
                    this.OnStateChanging(value);
                    this.RaiseDataMemberChanging("State");
                    this.ValidateProperty("State", value);
                    _state = value;
                    this.RaiseDataMemberChanged("State");
                    this.OnStateChanged();
                }
            }
        }
        
        [DataMember()]
        public decimal TaxRate
        {
            get
            {
                return _taxRate;
            }
            set
            {
                // Decimal equality compares by value, so 0.10m and 0.1m count as equal and
                // assigning one over the other does nothing.
                if ((_taxRate != value))
                {
                    this.OnTaxRateChanging(value);
                    this.RaiseDataMemberChanging("TaxRate");
                    this.ValidateProperty("TaxRate", value);
                    _taxRate = value;
                    this.RaiseDataMemberChanged("TaxRate");
                    this.OnTaxRateChanged();
                }
            }
        }
        
        [DataMember()]
        public byte[] tstamp
        {
            get
            {
                return _tstamp;
            }
            set
            {
                // Arrays are compared by reference, so a new array holding the same bytes still
                // counts as a change and runs the full notify and validate sequence.
                if ((this._tstamp != value))
                {
                    this.OntstampChanging(value);
                    this.RaiseDataMemberChanging("tstamp");
                    this.ValidateProperty("tstamp", value);
                    _tstamp = value;
                    this.RaiseDataMemberChanged("tstamp");
                    this.OntstampChanged();
                }
            }
        }
        
        /// <summary>
        /// The key member, not editable except for its initial value; its original value is sent
        /// back along with changes.
        /// </summary>
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [DataMember()]
        [RoundtripOriginal()]
        public string ZipCode
        {
            get
            {
                return _zipCode;
            }
            set
            {
                if ((_zipCode != value))
                {
                    // Unlike the other setters, this one raises only a plain property-changed
                    // notice, with no data-member changing and changed pair around the store.
                    this.OnZipCodeChanging(value);
                    this.ValidateProperty("ZipCode", value);
                    _zipCode = value;
                    this.RaisePropertyChanged("ZipCode");
                    this.OnZipCodeChanged();
                }
            }
        }
        
        #region Extensibility Method Definitions

        /// <summary>
        /// Hooks for another part of this partial class to react to changes; a hook left without a
        /// body is removed together with its calls, per C# partial-method rules.
        /// </summary>
        partial void OnCityChanging(string value);
        partial void OnCityChanged();
        partial void OnCountyChanging(string value);
        partial void OnCountyChanged();
        partial void OnStateChanging(string value);
        partial void OnStateChanged();
        partial void OnTaxRateChanging(decimal value);
        partial void OnTaxRateChanged();
        partial void OntstampChanging(byte[] value);
        partial void OntstampChanged();
        partial void OnZipCodeChanging(string value);
        partial void OnZipCodeChanged();
        #endregion
        
        /// <summary>
        /// Returns the identity of this instance to support caching.
        /// </summary>
        public override object GetIdentity()
        {
            // Returns null until ZipCode is set, so a newly constructed entity has no identity
            // yet.
            return _zipCode;
        }
    }
}
