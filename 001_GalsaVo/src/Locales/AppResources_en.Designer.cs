namespace GalsaVo.Locales {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources_en {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources_en() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalsaVo.Locales.AppResources.en", typeof(global::GalsaVo.Locales.AppResources_en).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string WelcomeText {
            get {
                return ResourceManager.GetString("WelcomeText", resourceCulture);
            }
        }

        internal static string WelcomeCodeText {
            get {
                return ResourceManager.GetString("WelcomeCodeText", resourceCulture);
            }
        }

        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }

        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }

        internal static string Branches {
            get {
                return ResourceManager.GetString("Branches", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }

        internal static string MenuMyAccont {
            get {
                return ResourceManager.GetString("MenuMyAccont", resourceCulture);
            }
        }

        internal static string MenuOffers {
            get {
                return ResourceManager.GetString("MenuOffers", resourceCulture);
            }
        }

        internal static string MenuCategories {
            get {
                return ResourceManager.GetString("MenuCategories", resourceCulture);
            }
        }

        internal static string MenuServices {
            get {
                return ResourceManager.GetString("MenuServices", resourceCulture);
            }
        }

        internal static string MenuBranches {
            get {
                return ResourceManager.GetString("MenuBranches", resourceCulture);
            }
        }

        internal static string MenuGalnoVia {
            get {
                return ResourceManager.GetString("MenuGalnoVia", resourceCulture);
            }
        }

        internal static string MenuPrivacy {
            get {
                return ResourceManager.GetString("MenuPrivacy", resourceCulture);
            }
        }

        internal static string MenuFAQ {
            get {
                return ResourceManager.GetString("MenuFAQ", resourceCulture);
            }
        }

        internal static string MenuAbout {
            get {
                return ResourceManager.GetString("MenuAbout", resourceCulture);
            }
        }

        internal static string MenuExit {
            get {
                return ResourceManager.GetString("MenuExit", resourceCulture);
            }
        }

        internal static string UserWishList {
            get {
                return ResourceManager.GetString("UserWishList", resourceCulture);
            }
        }

        internal static string UserHistorySearch {
            get {
                return ResourceManager.GetString("UserHistorySearch", resourceCulture);
            }
        }

        internal static string UserOrders {
            get {
                return ResourceManager.GetString("UserOrders", resourceCulture);
            }
        }

        internal static string OrderStatus {
            get {
                return ResourceManager.GetString("OrderStatus", resourceCulture);
            }
        }

        internal static string UserReminders {
            get {
                return ResourceManager.GetString("UserReminders", resourceCulture);
            }
        }

        internal static string UserDeliveryAddress {
            get {
                return ResourceManager.GetString("UserDeliveryAddress", resourceCulture);
            }
        }

        internal static string UserBilling {
            get {
                return ResourceManager.GetString("UserBilling", resourceCulture);
            }
        }

        internal static string UserEditAccount {
            get {
                return ResourceManager.GetString("UserEditAccount", resourceCulture);
            }
        }

        internal static string AddItem {
            get {
                return ResourceManager.GetString("AddItem", resourceCulture);
            }
        }

        internal static string AddItemFull {
            get {
                return ResourceManager.GetString("AddItemFull", resourceCulture);
            }
        }

        internal static string AddItemFullUpper {
            get {
                return ResourceManager.GetString("AddItemFullUpper", resourceCulture);
            }
        }

        internal static string BarCode {
            get {
                return ResourceManager.GetString("BarCode", resourceCulture);
            }
        }

        internal static string SearchPlaceholder {
            get {
                return ResourceManager.GetString("SearchPlaceholder", resourceCulture);
            }
        }

        internal static string RemindersAll {
            get {
                return ResourceManager.GetString("RemindersAll", resourceCulture);
            }
        }

        internal static string RemindersSelectItem {
            get {
                return ResourceManager.GetString("RemindersSelectItem", resourceCulture);
            }
        }

        internal static string ReminderSearchItem {
            get {
                return ResourceManager.GetString("ReminderSearchItem", resourceCulture);
            }
        }

        internal static string ReminderScanCode {
            get {
                return ResourceManager.GetString("ReminderScanCode", resourceCulture);
            }
        }

        internal static string ReminderAdd {
            get {
                return ResourceManager.GetString("ReminderAdd", resourceCulture);
            }
        }

        internal static string ReminderStep {
            get {
                return ResourceManager.GetString("ReminderStep", resourceCulture);
            }
        }

        internal static string ReminderPickItem {
            get {
                return ResourceManager.GetString("ReminderPickItem", resourceCulture);
            }
        }

        internal static string ReminderSelectedItem {
            get {
                return ResourceManager.GetString("ReminderSelectedItem", resourceCulture);
            }
        }

        internal static string ReminderFirstTake {
            get {
                return ResourceManager.GetString("ReminderFirstTake", resourceCulture);
            }
        }

        internal static string ReminderFirstHourTake {
            get {
                return ResourceManager.GetString("ReminderFirstHourTake", resourceCulture);
            }
        }

        internal static string ReminderFrequency {
            get {
                return ResourceManager.GetString("ReminderFrequency", resourceCulture);
            }
        }

        internal static string ReminderDuration {
            get {
                return ResourceManager.GetString("ReminderDuration", resourceCulture);
            }
        }

        internal static string ReminderDose {
            get {
                return ResourceManager.GetString("ReminderDose", resourceCulture);
            }
        }

        internal static string ServicesMutedText {
            get {
                return ResourceManager.GetString("ServicesMutedText", resourceCulture);
            }
        }

        internal static string ServicesPhoneCharge {
            get {
                return ResourceManager.GetString("ServicesPhoneCharge", resourceCulture);
            }
        }

        internal static string ServicesWritePhone {
            get {
                return ResourceManager.GetString("ServicesWritePhone", resourceCulture);
            }
        }

        internal static string ServicesWritePhoneConfirm {
            get {
                return ResourceManager.GetString("ServicesWritePhoneConfirm", resourceCulture);
            }
        }

        internal static string ServicesAmount {
            get {
                return ResourceManager.GetString("ServicesAmount", resourceCulture);
            }
        }

        internal static string ServicesCommission {
            get {
                return ResourceManager.GetString("ServicesCommission", resourceCulture);
            }
        }

        internal static string ServicesTotal {
            get {
                return ResourceManager.GetString("ServicesTotal", resourceCulture);
            }
        }

        internal static string ServicesDoPayment {
            get {
                return ResourceManager.GetString("ServicesDoPayment", resourceCulture);
            }
        }

        internal static string ServicesSelectService {
            get {
                return ResourceManager.GetString("ServicesSelectService", resourceCulture);
            }
        }

        internal static string ServicesWriteReference {
            get {
                return ResourceManager.GetString("ServicesWriteReference", resourceCulture);
            }
        }

        internal static string ServicesScanNumber {
            get {
                return ResourceManager.GetString("ServicesScanNumber", resourceCulture);
            }
        }

        internal static string ServicesSearchReference {
            get {
                return ResourceManager.GetString("ServicesSearchReference", resourceCulture);
            }
        }

        internal static string ServicesAlnotro {
            get {
                return ResourceManager.GetString("ServicesAlnotro", resourceCulture);
            }
        }

        internal static string GalnoViaRegister {
            get {
                return ResourceManager.GetString("GalnoViaRegister", resourceCulture);
            }
        }

        internal static string GalnoViaRequest {
            get {
                return ResourceManager.GetString("GalnoViaRequest", resourceCulture);
            }
        }

        internal static string GalnoViaRegisterSub {
            get {
                return ResourceManager.GetString("GalnoViaRegisterSub", resourceCulture);
            }
        }

        internal static string GalnoViaNumber {
            get {
                return ResourceManager.GetString("GalnoViaNumber", resourceCulture);
            }
        }

        internal static string GalnoViaPhoneNumber {
            get {
                return ResourceManager.GetString("GalnoViaPhoneNumber", resourceCulture);
            }
        }

        internal static string GalnoViaBirthDate {
            get {
                return ResourceManager.GetString("GalnoViaBirthDate", resourceCulture);
            }
        }

        internal static string GalnoViaPoints {
            get {
                return ResourceManager.GetString("GalnoViaPoints", resourceCulture);
            }
        }

        internal static string GalnoViaLastMoves {
            get {
                return ResourceManager.GetString("GalnoViaLastMoves", resourceCulture);
            }
        }

        internal static string GalnoViaDigitalCard {
            get {
                return ResourceManager.GetString("GalnoViaDigitalCard", resourceCulture);
            }
        }

        internal static string GalnoViaShopping {
            get {
                return ResourceManager.GetString("GalnoViaShopping", resourceCulture);
            }
        }

        internal static string GalnoViaPurchaseDate {
            get {
                return ResourceManager.GetString("GalnoViaPurchaseDate", resourceCulture);
            }
        }

        internal static string GalnoViaVerificationCode {
            get {
                return ResourceManager.GetString("GalnoViaVerificationCode", resourceCulture);
            }
        }

        internal static string GalnoViaWelcome {
            get {
                return ResourceManager.GetString("GalnoViaWelcome", resourceCulture);
            }
        }

        internal static string CartOrderDetail {
            get {
                return ResourceManager.GetString("CartOrderDetail", resourceCulture);
            }
        }

        internal static string CartAlnotroPoints {
            get {
                return ResourceManager.GetString("CartAlnotroPoints", resourceCulture);
            }
        }

        internal static string CartSubTotal {
            get {
                return ResourceManager.GetString("CartSubTotal", resourceCulture);
            }
        }

        internal static string CartDisccount {
            get {
                return ResourceManager.GetString("CartDisccount", resourceCulture);
            }
        }

        internal static string CartTotal {
            get {
                return ResourceManager.GetString("CartTotal", resourceCulture);
            }
        }

        internal static string CartContinue {
            get {
                return ResourceManager.GetString("CartContinue", resourceCulture);
            }
        }

        internal static string CartDeliveryAddress {
            get {
                return ResourceManager.GetString("CartDeliveryAddress", resourceCulture);
            }
        }

        internal static string CartAddAddress {
            get {
                return ResourceManager.GetString("CartAddAddress", resourceCulture);
            }
        }

        internal static string CartPaymentMethod {
            get {
                return ResourceManager.GetString("CartPaymentMethod", resourceCulture);
            }
        }

        internal static string CartPaymentMethodError {
            get {
                return ResourceManager.GetString("CartPaymentMethodError", resourceCulture);
            }
        }

        internal static string CartPaymentMethodLower {
            get {
                return ResourceManager.GetString("CartPaymentMethodLower", resourceCulture);
            }
        }

        internal static string CartOnline {
            get {
                return ResourceManager.GetString("CartOnline", resourceCulture);
            }
        }

        internal static string CartBankCard {
            get {
                return ResourceManager.GetString("CartBankCard", resourceCulture);
            }
        }

        internal static string CartGalnoVia {
            get {
                return ResourceManager.GetString("CartGalnoVia", resourceCulture);
            }
        }

        internal static string CartCredit {
            get {
                return ResourceManager.GetString("CartCredit", resourceCulture);
            }
        }

        internal static string CartUponDelivery {
            get {
                return ResourceManager.GetString("CartUponDelivery", resourceCulture);
            }
        }

        internal static string CartCash {
            get {
                return ResourceManager.GetString("CartCash", resourceCulture);
            }
        }

        internal static string CartTerminal {
            get {
                return ResourceManager.GetString("CartTerminal", resourceCulture);
            }
        }

        internal static string CartDoOrder {
            get {
                return ResourceManager.GetString("CartDoOrder", resourceCulture);
            }
        }

        internal static string CartFinishOrder {
            get {
                return ResourceManager.GetString("CartFinishOrder", resourceCulture);
            }
        }

        internal static string RegisterName {
            get {
                return ResourceManager.GetString("RegisterName", resourceCulture);
            }
        }

        internal static string RegisterLastName1 {
            get {
                return ResourceManager.GetString("RegisterLastName1", resourceCulture);
            }
        }

        internal static string RegisterLastName2 {
            get {
                return ResourceManager.GetString("RegisterLastName2", resourceCulture);
            }
        }

        internal static string RegisterGender {
            get {
                return ResourceManager.GetString("RegisterGender", resourceCulture);
            }
        }

        internal static string RegisterMale {
            get {
                return ResourceManager.GetString("RegisterMale", resourceCulture);
            }
        }

        internal static string RegisterFemale {
            get {
                return ResourceManager.GetString("RegisterFemale", resourceCulture);
            }
        }

        internal static string RegisterBirthdate {
            get {
                return ResourceManager.GetString("RegisterBirthdate", resourceCulture);
            }
        }

        internal static string RegisterPhone {
            get {
                return ResourceManager.GetString("RegisterPhone", resourceCulture);
            }
        }

        internal static string RegisterIsRegisteredPhone {
            get {
                return ResourceManager.GetString("RegisterIsRegisteredPhone", resourceCulture);
            }
        }

        internal static string RegisterYes {
            get {
                return ResourceManager.GetString("RegisterYes", resourceCulture);
            }
        }

        internal static string RegisterNo {
            get {
                return ResourceManager.GetString("RegisterNo", resourceCulture);
            }
        }

        internal static string RegisterEmail {
            get {
                return ResourceManager.GetString("RegisterEmail", resourceCulture);
            }
        }

        internal static string RegisterPassword {
            get {
                return ResourceManager.GetString("RegisterPassword", resourceCulture);
            }
        }

        internal static string RegisterPasswordConfirm {
            get {
                return ResourceManager.GetString("RegisterPasswordConfirm", resourceCulture);
            }
        }

        internal static string RegisterAlreadyAccount {
            get {
                return ResourceManager.GetString("RegisterAlreadyAccount", resourceCulture);
            }
        }

        internal static string RegisterLogin {
            get {
                return ResourceManager.GetString("RegisterLogin", resourceCulture);
            }
        }

        internal static string RegisterCreateAccount {
            get {
                return ResourceManager.GetString("RegisterCreateAccount", resourceCulture);
            }
        }

        internal static string RegisterEditAccount {
            get {
                return ResourceManager.GetString("RegisterEditAccount", resourceCulture);
            }
        }

        internal static string AddAddress {
            get {
                return ResourceManager.GetString("AddAddress", resourceCulture);
            }
        }

        internal static string OurAlliances {
            get {
                return ResourceManager.GetString("OurAlliances", resourceCulture);
            }
        }

        internal static string Health {
            get {
                return ResourceManager.GetString("Health", resourceCulture);
            }
        }

        internal static string AddData {
            get {
                return ResourceManager.GetString("AddData", resourceCulture);
            }
        }

        internal static string PaymentConfirm {
            get {
                return ResourceManager.GetString("PaymentConfirm", resourceCulture);
            }
        }

        internal static string OrderFolio {
            get {
                return ResourceManager.GetString("OrderFolio", resourceCulture);
            }
        }

        internal static string SuccessfulOrder {
            get {
                return ResourceManager.GetString("SuccessfulOrder", resourceCulture);
            }
        }

        internal static string ChooseStrongPassword {
            get {
                return ResourceManager.GetString("ChooseStrongPassword", resourceCulture);
            }
        }

        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }

        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        internal static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }

        internal static string Products {
            get {
                return ResourceManager.GetString("Products", resourceCulture);
            }
        }

        internal static string LoginUser {
            get {
                return ResourceManager.GetString("LoginUser", resourceCulture);
            }
        }

        internal static string LoginPassword {
            get {
                return ResourceManager.GetString("LoginPassword", resourceCulture);
            }
        }

        internal static string LoginPasswordUpper {
            get {
                return ResourceManager.GetString("LoginPasswordUpper", resourceCulture);
            }
        }

        internal static string HaveAccount {
            get {
                return ResourceManager.GetString("HaveAccount", resourceCulture);
            }
        }

        internal static string LoginRegister {
            get {
                return ResourceManager.GetString("LoginRegister", resourceCulture);
            }
        }

        internal static string LoginTermsUse {
            get {
                return ResourceManager.GetString("LoginTermsUse", resourceCulture);
            }
        }

        internal static string LoginPrivacy {
            get {
                return ResourceManager.GetString("LoginPrivacy", resourceCulture);
            }
        }

        internal static string LoginTerms {
            get {
                return ResourceManager.GetString("LoginTerms", resourceCulture);
            }
        }

        internal static string LoginNotGetIn {
            get {
                return ResourceManager.GetString("LoginNotGetIn", resourceCulture);
            }
        }

        internal static string LoginForgetPassword {
            get {
                return ResourceManager.GetString("LoginForgetPassword", resourceCulture);
            }
        }

        internal static string LoginIfContinue {
            get {
                return ResourceManager.GetString("LoginIfContinue", resourceCulture);
            }
        }

        internal static string LoginAnd {
            get {
                return ResourceManager.GetString("LoginAnd", resourceCulture);
            }
        }

        internal static string LoginSuccessfully {
            get {
                return ResourceManager.GetString("LoginSuccessfully", resourceCulture);
            }
        }

        internal static string ChangeLanguage {
            get {
                return ResourceManager.GetString("ChangeLanguage", resourceCulture);
            }
        }

        internal static string LoyaltyPlans {
            get {
                return ResourceManager.GetString("LoyaltyPlans", resourceCulture);
            }
        }

        internal static string LoyaltyAccumulatedPurchases {
            get {
                return ResourceManager.GetString("LoyaltyAccumulatedPurchases", resourceCulture);
            }
        }

        internal static string LoyaltyProduct {
            get {
                return ResourceManager.GetString("LoyaltyProduct", resourceCulture);
            }
        }

        internal static string LoyaltyProductPieces {
            get {
                return ResourceManager.GetString("LoyaltyProductPieces", resourceCulture);
            }
        }

        internal static string ServiceWriteReferece {
            get {
                return ResourceManager.GetString("ServiceWriteReferece", resourceCulture);
            }
        }

        internal static string ServiceScanNumber {
            get {
                return ResourceManager.GetString("ServiceScanNumber", resourceCulture);
            }
        }

        internal static string ServiceWritePhoneNumber {
            get {
                return ResourceManager.GetString("ServiceWritePhoneNumber", resourceCulture);
            }
        }

        internal static string ServiceConfirmPhoneNumber {
            get {
                return ResourceManager.GetString("ServiceConfirmPhoneNumber", resourceCulture);
            }
        }

        internal static string ServiceAmountToPay {
            get {
                return ResourceManager.GetString("ServiceAmountToPay", resourceCulture);
            }
        }

        internal static string ServiceCharge {
            get {
                return ResourceManager.GetString("ServiceCharge", resourceCulture);
            }
        }

        internal static string Prescription {
            get {
                return ResourceManager.GetString("Prescription", resourceCulture);
            }
        }

        internal static string SelectStoreToDeliver {
            get {
                return ResourceManager.GetString("SelectStoreToDeliver", resourceCulture);
            }
        }

        internal static string SearchStore {
            get {
                return ResourceManager.GetString("SearchStore", resourceCulture);
            }
        }

        internal static string OrderHistory {
            get {
                return ResourceManager.GetString("OrderHistory", resourceCulture);
            }
        }

        internal static string NoOrder {
            get {
                return ResourceManager.GetString("NoOrder", resourceCulture);
            }
        }

        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        internal static string DeliveryType {
            get {
                return ResourceManager.GetString("DeliveryType", resourceCulture);
            }
        }

        internal static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        internal static string UserLastName1 {
            get {
                return ResourceManager.GetString("UserLastName1", resourceCulture);
            }
        }

        internal static string UserLastName2 {
            get {
                return ResourceManager.GetString("UserLastName2", resourceCulture);
            }
        }

        internal static string UserBirthDate {
            get {
                return ResourceManager.GetString("UserBirthDate", resourceCulture);
            }
        }

        internal static string UserPhone {
            get {
                return ResourceManager.GetString("UserPhone", resourceCulture);
            }
        }

        internal static string UserGender {
            get {
                return ResourceManager.GetString("UserGender", resourceCulture);
            }
        }

        internal static string UserEmail {
            get {
                return ResourceManager.GetString("UserEmail", resourceCulture);
            }
        }

        internal static string EditUser {
            get {
                return ResourceManager.GetString("EditUser", resourceCulture);
            }
        }

        internal static string UserPassword {
            get {
                return ResourceManager.GetString("UserPassword", resourceCulture);
            }
        }

        internal static string UserPasswordConfirm {
            get {
                return ResourceManager.GetString("UserPasswordConfirm", resourceCulture);
            }
        }

        internal static string UserPasswordConfirmClean {
            get {
                return ResourceManager.GetString("UserPasswordConfirmClean", resourceCulture);
            }
        }

        internal static string UserTerms {
            get {
                return ResourceManager.GetString("UserTerms", resourceCulture);
            }
        }

        internal static string WayToPay {
            get {
                return ResourceManager.GetString("WayToPay", resourceCulture);
            }
        }

        internal static string DeliveryAddress {
            get {
                return ResourceManager.GetString("DeliveryAddress", resourceCulture);
            }
        }

        internal static string ConfirmData {
            get {
                return ResourceManager.GetString("ConfirmData", resourceCulture);
            }
        }

        internal static string DeliveryStore {
            get {
                return ResourceManager.GetString("DeliveryStore", resourceCulture);
            }
        }

        internal static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }

        internal static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }

        internal static string MustAccept {
            get {
                return ResourceManager.GetString("MustAccept", resourceCulture);
            }
        }

        internal static string RestorePasswordInstructions {
            get {
                return ResourceManager.GetString("RestorePasswordInstructions", resourceCulture);
            }
        }

        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }

        internal static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }

        internal static string ReceivedCode {
            get {
                return ResourceManager.GetString("ReceivedCode", resourceCulture);
            }
        }

        internal static string MyAccount {
            get {
                return ResourceManager.GetString("MyAccount", resourceCulture);
            }
        }

        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        internal static string PleaseScan {
            get {
                return ResourceManager.GetString("PleaseScan", resourceCulture);
            }
        }

        internal static string PleaseScanFix {
            get {
                return ResourceManager.GetString("PleaseScanFix", resourceCulture);
            }
        }

        internal static string AddressRequired {
            get {
                return ResourceManager.GetString("AddressRequired", resourceCulture);
            }
        }

        internal static string StoreRequired {
            get {
                return ResourceManager.GetString("StoreRequired", resourceCulture);
            }
        }

        internal static string DateRequired {
            get {
                return ResourceManager.GetString("DateRequired", resourceCulture);
            }
        }

        internal static string SelectPickupDay {
            get {
                return ResourceManager.GetString("SelectPickupDay", resourceCulture);
            }
        }

        internal static string StreetAddress {
            get {
                return ResourceManager.GetString("StreetAddress", resourceCulture);
            }
        }

        internal static string ExternalNumber {
            get {
                return ResourceManager.GetString("ExternalNumber", resourceCulture);
            }
        }

        internal static string InternalNumber {
            get {
                return ResourceManager.GetString("InternalNumber", resourceCulture);
            }
        }

        internal static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }

        internal static string Suburb {
            get {
                return ResourceManager.GetString("Suburb", resourceCulture);
            }
        }

        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }

        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }

        internal static string Reference {
            get {
                return ResourceManager.GetString("Reference", resourceCulture);
            }
        }

        internal static string LocationAddress {
            get {
                return ResourceManager.GetString("LocationAddress", resourceCulture);
            }
        }

        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }

        internal static string DeliveryStatus {
            get {
                return ResourceManager.GetString("DeliveryStatus", resourceCulture);
            }
        }

        internal static string DeliveryConfirmedStatus {
            get {
                return ResourceManager.GetString("DeliveryConfirmedStatus", resourceCulture);
            }
        }

        internal static string DeliveryOnItsWayStatus {
            get {
                return ResourceManager.GetString("DeliveryOnItsWayStatus", resourceCulture);
            }
        }

        internal static string DeliveryDeliveredStatus {
            get {
                return ResourceManager.GetString("DeliveryDeliveredStatus", resourceCulture);
            }
        }

        internal static string DeliveryReady {
            get {
                return ResourceManager.GetString("DeliveryReady", resourceCulture);
            }
        }

        internal static string DeliveryPickupMessage {
            get {
                return ResourceManager.GetString("DeliveryPickupMessage", resourceCulture);
            }
        }

        internal static string DeliveryOnItsWay {
            get {
                return ResourceManager.GetString("DeliveryOnItsWay", resourceCulture);
            }
        }

        internal static string DeliveryDelivered {
            get {
                return ResourceManager.GetString("DeliveryDelivered", resourceCulture);
            }
        }

        internal static string DeliveryCancelled {
            get {
                return ResourceManager.GetString("DeliveryCancelled", resourceCulture);
            }
        }

        internal static string PriceMessage {
            get {
                return ResourceManager.GetString("PriceMessage", resourceCulture);
            }
        }

        internal static string AllPricesMessage {
            get {
                return ResourceManager.GetString("AllPricesMessage", resourceCulture);
            }
        }

        internal static string UploadPrescription {
            get {
                return ResourceManager.GetString("UploadPrescription", resourceCulture);
            }
        }

        internal static string UploadPrescriptionDetail {
            get {
                return ResourceManager.GetString("UploadPrescriptionDetail", resourceCulture);
            }
        }
    }
}
