using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Guests
{
    /// <summary>
    /// Members with an explicit Name use camelCase on the wire. Those from ShouldReceiveLoyaltyInfo
    /// on go out under their PascalCase property names, so renaming those properties changes the
    /// wire. The required members are Phone, ConsentStatus, Anonymized and IsDeleted, and a payload
    /// missing one of them fails to deserialize. Optional non-nullable members such as Sex,
    /// IsDelivery and RegistrationSource read as their type's default when absent, which cannot be
    /// told apart from an explicit default. The consent and processing date pairs are independent
    /// nullable values, and nothing here checks that From precedes To.
    /// </summary>
    [DataContract]
    public class BraratroBizPrivateGuestInfo
    {
        /// <summary>
        /// Мобильный телефон гостя
        /// </summary>
        [DataMember(IsRequired = true, Name = "phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Имя гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "firstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "middleName")]
        public string MiddleName { get; set; }

        /// <summary>
        /// Фамилия гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Дата рождения гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "birthday")]
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// Пол гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "sex")]
        public Sex Sex { get; set; }

        /// <summary>
        /// Статус согласия на сбор и обработку персональных данных
        /// </summary>
        [DataMember(IsRequired = true, Name = "consentStatus")]
        public PersonalDataConsentStatus ConsentStatus { get; set; }

        /// <summary>
        /// Информация о том, был ли гость анонимизирован
        /// </summary>
        [DataMember(IsRequired = true, Name = "anonymized")]
        public bool Anonymized { get; set; }

        /// <summary>
        /// E-mail адрес гостя
        /// </summary>
        [DataMember(IsRequired = false, Name = "email")]
        public string Email { get; set; }

        /// <summary>
        /// Человек, который рекомендовал нам данного гостя
        /// </summary>        
        [DataMember(IsRequired = false, Name = "referrer")]
        public string Referrer { get; set; }

        /// <summary>
        /// Id человека, который рекомендовал нам данного гостя
        /// </summary>        
        [DataMember(IsRequired = false, Name = "referrerId")]
        public Guid?  ReferrerId { get; set; }

        /// <summary>
        /// Комментарий к гостю
        /// </summary>
        [DataMember(IsRequired = false, Name = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Идентификатор гостя в Биз
        /// </summary>
        [DataMember(IsRequired = false, Name = "guestId")]
        public Guid? GuestId { get; set; }

        /// <summary>
        /// Признак того, что приватный гость по факту является удаленным
        /// </summary>
        [DataMember(IsRequired = true, Name = "isDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// дорожка магнитной карты
        /// </summary>
        [DataMember(IsRequired = false, Name = "magnetCardTrack")]
        public string MagnetCardTrack { get; set; }

        /// <summary>
        /// номер магнитной карты
        /// </summary>
        [DataMember(IsRequired = false, Name = "magnetCardNumber")]
        public string MagnetCardNumber { get; set; }

        /// <summary>
        /// Идентификатор сотрудника в ГПП
        /// </summary>
        [DataMember(IsRequired = false, Name = "corporateNutritionOrganizationId")]
        public Guid? CorporateNutritionOrganizationId { get; set; }

        /// <summary>
        /// Разрешено ли присылать информацию о текущих акциях в виде почтовых рассылок
        /// </summary>
        [DataMember(IsRequired = false, Name = "shouldReceivePromoActionsInfo")]
        public bool? ShouldReceivePromoActionsInfo { get; set; }

        /// <summary>
        /// Текстовый идентификатор сотрудника в ГПП
        /// </summary>
        [DataMember(IsRequired = false, Name = "employeeNumber")]
        public string EmployeeNumber { get; set; }

        /// <summary>
        /// Пользовательские данные
        /// </summary>
        [DataMember(IsRequired = false, Name = "userData")]
        public string UserData { get; set; }

        /// <summary>
        /// Разрешено ли присылать информацию по SMS о состоянии счета и сгоревших бонусов
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? ShouldReceiveLoyaltyInfo { get; set; }
        
        /// <summary>
        /// Разрешено ли присылать информацию о статусе заказа
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? ShouldReceiveOrderStatusInfo { get; set; }

        /// <summary>
        /// Дата получения согласия на сбор и обработку персональных данных 
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataConsentFrom { get; set; }

        /// <summary>
        /// Дата окончания согласия на сбор и обработку персональных данных 
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataConsentTo { get; set; }

        /// <summary>
        /// Дата получения согласия на обработку персональных данных (общего согласия) 
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataProcessingFrom { get; set; }

        /// <summary>
        /// Дата окончания согласия на обработку персональных данных (общего согласия) 
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? PersonalDataProcessingTo { get; set; }

        /// <summary>
        /// Признак того, что у гостя была доставка
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsDelivery { get; set; }

        /// <summary>
        /// Источник создания гостя
        /// </summary>
        [DataMember(IsRequired = false)]
        public SourceOfChange RegistrationSource { get; set; }

        /// <summary>
        /// Not a DataMember, so it is never serialized. Null parts concatenate as empty text: only
        /// LastName "A" gives "A" followed by two spaces, and all three null give just two spaces.
        /// </summary>
        public string Name => LastName + " " + FirstName + " " + MiddleName;

        /// <summary>
        /// With GuestId null the parentheses come out empty, for example "A B C ()".
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({GuestId})";
        }
    }
}
