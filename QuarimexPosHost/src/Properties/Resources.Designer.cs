namespace Quarimex.Pos.Host.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Содержит кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quarimex.Pos.Host.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос аннулирования чека.
        /// </summary>
        internal static string AbortOperationFailed {
            get {
                return ResourceManager.GetString("AbortOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружено несколько гостей с данным номером карты..
        /// </summary>
        internal static string AmbiguousGuestByCardNumber {
            get {
                return ResourceManager.GetString("AmbiguousGuestByCardNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на К чеку уже привязан другой сертификат.
        /// </summary>
        internal static string AnotherCertificateIsBindedToOrder {
            get {
                return ResourceManager.GetString("AnotherCertificateIsBindedToOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос авторизации на оплату по чеку.
        /// </summary>
        internal static string AuthorizeOperationFailed {
            get {
                return ResourceManager.GetString("AuthorizeOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить привязку карты гостя к номеру телефона.
        /// </summary>
        internal static string BindCardToPhoneFailed {
            get {
                return ResourceManager.GetString("BindCardToPhoneFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно выполнить привязку карты гостя к номеру телефона — на другого гостя уже есть карта с таким номером.
        /// </summary>
        internal static string BindCardToPhoneFailedCardNumberExists {
            get {
                return ResourceManager.GetString("BindCardToPhoneFailedCardNumberExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно выполнить привязку номера телефона к карте с данным трек-кодом — на гостя {0} уже есть карта с таким трек-кодом.
        /// </summary>
        internal static string BindCardToPhoneFailedCardTrackExists {
            get {
                return ResourceManager.GetString("BindCardToPhoneFailedCardTrackExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с номером карты.
        /// </summary>
        internal static string ByCardNumber {
            get {
                return ResourceManager.GetString("ByCardNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с номером карты или трек-кодом.
        /// </summary>
        internal static string ByCardTrack {
            get {
                return ResourceManager.GetString("ByCardTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с номером сертификата.
        /// </summary>
        internal static string ByCertificateNumber {
            get {
                return ResourceManager.GetString("ByCertificateNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с email.
        /// </summary>
        internal static string ByEmail {
            get {
                return ResourceManager.GetString("ByEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с FindFace ID.
        /// </summary>
        internal static string ByUserFindFaceId {
            get {
                return ResourceManager.GetString("ByUserFindFaceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с номером телефона.
        /// </summary>
        internal static string ByUserPhoneNumber {
            get {
                return ResourceManager.GetString("ByUserPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос отмены оплаты по чеку.
        /// </summary>
        internal static string CancelPayOperationFailed {
            get {
                return ResourceManager.GetString("CancelPayOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гость, привязанный к чеку, не может быть отвязан от него.
        /// </summary>
        internal static string CannotUnbindGuestFromOrder {
            get {
                return ResourceManager.GetString("CannotUnbindGuestFromOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось активировать указанный сертификат для осуществления оплаты.
        /// </summary>
        internal static string CertificateActivationFailed {
            get {
                return ResourceManager.GetString("CertificateActivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Баланс используемого сертификата равен нулю — оплата невозможна.
        /// </summary>
        internal static string CertificateBalanceIsEmpty {
            get {
                return ResourceManager.GetString("CertificateBalanceIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используемый сертификат привязан не к гостю, указанному в чеке для оплаты — Эл. сертификат невозможно оплатить.
        /// </summary>
        internal static string CertificateBelongsToGuestDiffferentFromOrder {
            get {
                return ResourceManager.GetString("CertificateBelongsToGuestDiffferentFromOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось привязать сертификат {0} к направлению продаж {1}.
        /// </summary>
        internal static string CertificateBindToOrderError {
            get {
                return ResourceManager.GetString("CertificateBindToOrderError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат уже был активирован — оплата невозможна.
        /// </summary>
        internal static string CertificateIsAlreadyActivated {
            get {
                return ResourceManager.GetString("CertificateIsAlreadyActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат уже был использован в другом чеке — оплата невозможна.
        /// </summary>
        internal static string CertificateIsAlreadyUsed {
            get {
                return ResourceManager.GetString("CertificateIsAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат заблокирован — оплата невозможна.
        /// </summary>
        internal static string CertificateIsBlocked {
            get {
                return ResourceManager.GetString("CertificateIsBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат заблокирован по следующей причине: {0} — оплата невозможна.
        /// </summary>
        internal static string CertificateIsBlockedWithReason {
            get {
                return ResourceManager.GetString("CertificateIsBlockedWithReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат был удален — оплата невозможна.
        /// </summary>
        internal static string CertificateIsDeleted {
            get {
                return ResourceManager.GetString("CertificateIsDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат просрочен — оплата невозможна.
        /// </summary>
        internal static string CertificateIsExpired {
            get {
                return ResourceManager.GetString("CertificateIsExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный сертификат не был активирован — оплата невозможна.
        /// </summary>
        internal static string CertificateIsNotActivated {
            get {
                return ResourceManager.GetString("CertificateIsNotActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат для оплаты не найден, проверьте правильность операции.
        /// </summary>
        internal static string CertificateNotFound {
            get {
                return ResourceManager.GetString("CertificateNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запрошенная программа лояльности не найдена в braratroCloud — операция отменена.
        /// </summary>
        internal static string CertificateProgramNotFound {
            get {
                return ResourceManager.GetString("CertificateProgramNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на braratroCloud не смогло найти сертификат с заданным номером.
        /// </summary>
        internal static string CertificateWithNumberNotFound {
            get {
                return ResourceManager.GetString("CertificateWithNumberNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос проверки комбо для блюда класса модификатора и получения цены комбо для блюда.
        /// </summary>
        internal static string CheckAndGetComboPriceOperationFailed {
            get {
                return ResourceManager.GetString("CheckAndGetComboPriceOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось проверить, указан ли FindFace ID у гостя.
        /// </summary>
        internal static string CheckGuestHasFindFaceIdFailed {
            get {
                return ResourceManager.GetString("CheckGuestHasFindFaceIdFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При обработке запроса checkin произошла ошибка.
        /// </summary>
        internal static string CheckinOperationFailed {
            get {
                return ResourceManager.GetString("CheckinOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос закрытия чека.
        /// </summary>
        internal static string CloseOperationFailed {
            get {
                return ResourceManager.GetString("CloseOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный купон был удален.
        /// </summary>
        internal static string CouponIsDeleted {
            get {
                return ResourceManager.GetString("CouponIsDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный купон уже был использован в другом чеке.
        /// </summary>
        internal static string CouponIsUsedInAnotherOrder {
            get {
                return ResourceManager.GetString("CouponIsUsedInAnotherOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось найти указанный купон в braratroCloud.
        /// </summary>
        internal static string CouponNotFound {
            get {
                return ResourceManager.GetString("CouponNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Купон на скидку уже был активирован.
        /// </summary>
        internal static string CouponWasAlreadyActivated {
            get {
                return ResourceManager.GetString("CouponWasAlreadyActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить токен доступа.
        /// </summary>
        internal static string GetAccessTokenFailed {
            get {
                return ResourceManager.GetString("GetAccessTokenFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос получения информации по сертификату.
        /// </summary>
        internal static string GetCertificateInfoFailed {
            get {
                return ResourceManager.GetString("GetCertificateInfoFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос получения цены комбо для блюда класса модификатора.
        /// </summary>
        internal static string GetComboPriceOperationFailed {
            get {
                return ResourceManager.GetString("GetComboPriceOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос получения цен блюд класса модификатора, включенных в комбо.
        /// </summary>
        internal static string GetComboProductPriceOperationFailed {
            get {
                return ResourceManager.GetString("GetComboProductPriceOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос получения способов оплаты по чеку.
        /// </summary>
        internal static string GetPaymentsOperationFailed {
            get {
                return ResourceManager.GetString("GetPaymentsOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить получение информации по промокоду.
        /// </summary>
        internal static string GetReferrerInfoFailed {
            get {
                return ResourceManager.GetString("GetReferrerInfoFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить получение информации о кошельках пользователя.
        /// </summary>
        internal static string GetUserWalletsFailed {
            get {
                return ResourceManager.GetString("GetUserWalletsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гость не может быть реферером для самого себя.
        /// </summary>
        internal static string GuestCannotBeOwnReferrer {
            get {
                return ResourceManager.GetString("GuestCannotBeOwnReferrer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гость удален из базы данных.
        /// </summary>
        internal static string GuestIsDeleted {
            get {
                return ResourceManager.GetString("GuestIsDeleted", resourceCulture);
            }
        }
        
        internal static string GuestNotFound {
            get {
                return ResourceManager.GetString("GuestNotFound", resourceCulture);
            }
        }
        
        internal static string GuestWithCardNotFound {
            get {
                return ResourceManager.GetString("GuestWithCardNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный логин отличается от логина в braratroCloud.
        /// </summary>
        internal static string LoginDiffersFromExisting {
            get {
                return ResourceManager.GetString("LoginDiffersFromExisting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно средств на балансе сертификата для совершения платежа в размере {0} — доступно {1}.
        /// </summary>
        internal static string NotEnoughMoneyOnCertificateBalance {
            get {
                return ResourceManager.GetString("NotEnoughMoneyOnCertificateBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно средств в кошельке гостя для совершения платежа в размере {0} — доступно {1}.
        /// </summary>
        internal static string NotEnoughMoneyOnUserWalletBalance {
            get {
                return ResourceManager.GetString("NotEnoughMoneyOnUserWalletBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В заказе нет продуктов, требуемых для активации оплаченного внешнего сертификата.
        /// </summary>
        internal static string OrderDoesntContainProductsRequiredToActivateCertificate {
            get {
                return ResourceManager.GetString("OrderDoesntContainProductsRequiredToActivateCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В базе данных braratroCard не найден чек.
        /// </summary>
        internal static string OrderNotFound {
            get {
                return ResourceManager.GetString("OrderNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно выполнить оплату — способ оплаты "{0}" заблокирован в braratroCloud.
        /// </summary>
        internal static string OverdraftPayment {
            get {
                return ResourceManager.GetString("OverdraftPayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос оплаты по чеку.
        /// </summary>
        internal static string PayOperationFailed {
            get {
                return ResourceManager.GetString("PayOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не получилось восстановить состав комбо из-за ошибки подбора.
        /// </summary>
        internal static string PickOptimalCombosOperationFailed {
            get {
                return ResourceManager.GetString("PickOptimalCombosOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия протокола, которую реализует клиент POS, не может быть ниже, чем версия, которую реализует сервер.
        /// </summary>
        internal static string PosClientProtocolVersionCantBeLower {
            get {
                return ResourceManager.GetString("PosClientProtocolVersionCantBeLower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки POS id = {0} не существуют в системе.
        /// </summary>
        internal static string PosSettingsDoesNotExist {
            get {
                return ResourceManager.GetString("PosSettingsDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос возврата по оплате по чеку.
        /// </summary>
        internal static string RefundOperationFailed {
            get {
                return ResourceManager.GetString("RefundOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить регистрацию гостя.
        /// </summary>
        internal static string RegisterGuestFailed {
            get {
                return ResourceManager.GetString("RegisterGuestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос сброса результатов оплаты по чеку.
        /// </summary>
        internal static string ResetOperationFailed {
            get {
                return ResourceManager.GetString("ResetOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не был подготовлен ответ на Internal Data Exchange API запрос, так как этот запрос уже был обработан сервером braratroBiz POS.
        /// </summary>
        internal static string ServiceWasRendered {
            get {
                return ResourceManager.GetString("ServiceWasRendered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось привязать идентификатор из системы FindFace к гостю.
        /// </summary>
        internal static string SetGuestFindFaceIdFailed {
            get {
                return ResourceManager.GetString("SetGuestFindFaceIdFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно выполнить привязку идентификатора из системы FindFace к гостю &quot;{0}&quot; — этот идентификатор указан у другого гостя.
        /// </summary>
        internal static string SetGuestFindFaceIdFailedIdExists {
            get {
                return ResourceManager.GetString("SetGuestFindFaceIdFailedIdExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос &quot;burn&quot; промокода.
        /// </summary>
        internal static string SetReferrerFailed {
            get {
                return ResourceManager.GetString("SetReferrerFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружено слишком много расхождений в структуре меню. Выполните принудительную синхронизацию..
        /// </summary>
        internal static string SynchronizationIsRequired {
            get {
                return ResourceManager.GetString("SynchronizationIsRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось обработать запрос поиска гостя.
        /// </summary>
        internal static string TryGetGuestOperationFailed {
            get {
                return ResourceManager.GetString("TryGetGuestOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить обновление информации по чеку в braratroCard.
        /// </summary>
        internal static string UpdateOrderOperationFailed {
            get {
                return ResourceManager.GetString("UpdateOrderOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользователь не обнаружен в зоне поиска.
        /// </summary>
        internal static string UserNotFoundWithinSearchScope {
            get {
                return ResourceManager.GetString("UserNotFoundWithinSearchScope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный кошелек пользователя был удален — оплата невозможна.
        /// </summary>
        internal static string UserWalletIsDeleted {
            get {
                return ResourceManager.GetString("UserWalletIsDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный кошелек пользователя заблокирован — оплата невозможна.
        /// </summary>
        internal static string UserWalletIsNotActive {
            get {
                return ResourceManager.GetString("UserWalletIsNotActive", resourceCulture);
            }
        }
    }
}
