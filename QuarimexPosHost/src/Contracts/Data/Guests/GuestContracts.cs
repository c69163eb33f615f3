/*
 * JSON bodies for guest operations: registration, binding a card to a phone, wallet and
 * certificate lookups, certificate activation and referrer links. AuthData is the common way to
 * identify a guest. It holds one credential string plus a SearchScope that says which kind of
 * value that string is, and it is embedded in the wallet and referrer requests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data.Guests
{
    /// <summary>
    /// Tells which field Credential is matched against. The members have no explicit numbers, so
    /// they take 0 to 4 in declaration order, and reordering them changes their meaning for any
    /// caller that sends the number.
    /// </summary>
    public enum SearchScope
    {
        CardNumber,
        CardTrack,
        Phone,
        Email,
        CertificateNumber
    }

    [DataContract]
    public class AuthData
    {
        /// <summary>
        /// Holds a value of the kind SearchScope names, for example a phone number when SearchScope
        /// is Phone.
        /// </summary>
        [DataMember(Name = "credential")] public string Credential { get; set; }
        [DataMember(Name = "searchScope")] public SearchScope SearchScope { get; set; }
    }

    [DataContract]
    public class RegisterGuestRequest
    {
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "phone")] public string Phone { get; set; }
        [DataMember(Name = "email")] public string Email { get; set; }
        [DataMember(Name = "cardNumber")] public string CardNumber { get; set; }
        /// <summary>
        /// The card can be given by number or by track data, matching the CardNumber and CardTrack
        /// search scopes.
        /// </summary>
        [DataMember(Name = "cardTrack")] public string CardTrack { get; set; }
    }

    [DataContract]
    public class BindCardToPhoneRequest
    {
        [DataMember(Name = "phone")] public string Phone { get; set; }
        [DataMember(Name = "cardNumber")] public string CardNumber { get; set; }
        [DataMember(Name = "cardTrack")] public string CardTrack { get; set; }
    }

    [DataContract]
    public class UserWalletsRequest
    {
        /// <summary>
        /// Wallets are looked up by AuthData, and the result returns the matched guest's id beside
        /// the wallet list.
        /// </summary>
        [DataMember(Name = "authData")] public AuthData AuthData { get; set; }
    }

    [DataContract]
    public class UserWalletsResult
    {
        [DataMember(Name = "guestId")] public Guid GuestId { get; set; }
        [DataMember(Name = "wallets")] public List<WalletInfo> Wallets { get; set; }
    }

    [DataContract]
    public class CertificateInfoRequest
    {
        /// <summary>
        /// The certificate is named only by its number, which matches the CertificateNumber search
        /// scope.
        /// </summary>
        [DataMember(Name = "certificateNumber")] public string CertificateNumber { get; set; }
    }

    [DataContract]
    public class ActivateCertificateRequest
    {
        [DataMember(Name = "certificateNumber")] public string CertificateNumber { get; set; }
    }

    [DataContract]
    public class CertificateInfoResult
    {
        [DataMember(Name = "number")] public string Number { get; set; }
        [DataMember(Name = "balance")] public decimal Balance { get; set; }
        /// <summary>
        /// Activation, blocking and deletion are three separate flags, so a result can carry any
        /// combination of them. BlockReason is text beside IsBlocked.
        /// </summary>
        [DataMember(Name = "isActivated")] public bool IsActivated { get; set; }
        [DataMember(Name = "isBlocked")] public bool IsBlocked { get; set; }
        [DataMember(Name = "blockReason")] public string BlockReason { get; set; }
        [DataMember(Name = "isDeleted")] public bool IsDeleted { get; set; }
        /// <summary>
        /// Nullable, so a result can carry no expiry date.
        /// </summary>
        [DataMember(Name = "expiresOn")] public DateTime? ExpiresOn { get; set; }
        /// <summary>
        /// GuestId is nullable, so a certificate result can come back without a guest attached.
        /// </summary>
        [DataMember(Name = "guestId")] public Guid? GuestId { get; set; }
        [DataMember(Name = "guestName")] public string GuestName { get; set; }
    }

    /// <summary>AuthData finds the guest, ReferrerAuthData the referrer.</summary>
    [DataContract]
    public class SetReferrerRequest
    {
        [DataMember(Name = "authData")] public AuthData AuthData { get; set; }
        [DataMember(Name = "referrerAuthData")] public AuthData ReferrerAuthData { get; set; }
    }

    [DataContract]
    public class ReferrerInfo
    {
        /// <summary>
        /// This is the shape that both setReferrer and getReferrerInfo return.
        /// </summary>
        [DataMember(Name = "id")] public Guid Id { get; set; }
        [DataMember(Name = "name")] public string Name { get; set; }
    }
}
