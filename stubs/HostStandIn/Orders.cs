// A plain stand-in for the host platform's API: only the members that C5Connector reads.
using System;
using System.Collections.Generic;

namespace Dynamicweb.eCommerce.Orders
{
    /// <summary>
    /// A completed order, as the host stores it. XmlSerializer loads one from an XML file.
    /// </summary>
    public class Order
    {
        public string ID { get; set; } = "";
        public DateTime Date { get; set; }
        public DateTime Modified { get; set; }
        public string Comment { get; set; } = "";
        public string CurrencyCode { get; set; } = "";
        public string CurrencyName { get; set; } = "";
        public double CurrencyRate { get; set; }
        public string GatewayResult { get; set; } = "";
        public string IP { get; set; } = "";
        public string LanguageID { get; set; } = "";
        public Dynamicweb.eCommerce.Prices.PriceInfo PaymentFee { get; set; } = new Dynamicweb.eCommerce.Prices.PriceInfo();
        public string PaymentMethod { get; set; } = "";
        public string PaymentMethodID { get; set; } = "";
        public string PaymentMethodDescription { get; set; } = "";
        public Dynamicweb.eCommerce.Prices.PriceInfo Price { get; set; } = new Dynamicweb.eCommerce.Prices.PriceInfo();
        public Dynamicweb.eCommerce.Prices.PriceInfo PriceBeforeFees { get; set; } = new Dynamicweb.eCommerce.Prices.PriceInfo();
        public string Referrer { get; set; } = "";
        public Dynamicweb.eCommerce.Prices.PriceInfo ShippingFee { get; set; } = new Dynamicweb.eCommerce.Prices.PriceInfo();
        public string ShippingMethod { get; set; } = "";
        public string ShippingMethodID { get; set; } = "";
        public string ShippingMethodDescription { get; set; } = "";
        public string ShopID { get; set; } = "";
        public string StateID { get; set; } = "";
        public double TotalPrice { get; set; }
        public string TotalPriceFormatted { get { return TotalPrice.ToString("C"); } }
        public string TrackTraceNumber { get; set; } = "";
        public string TransactionNumber { get; set; } = "";
        public double Volume { get; set; }
        public double Weight { get; set; }

        public int CustomerAccessUserID { get; set; }
        public string CustomerAccessUserUserName { get; set; } = "";
        public string CustomerNumber { get; set; } = "";
        public string CustomerName { get; set; } = "";
        public string CustomerCompany { get; set; } = "";
        public string CustomerAddress { get; set; } = "";
        public string CustomerAddress2 { get; set; } = "";
        public string CustomerZip { get; set; } = "";
        public string CustomerCity { get; set; } = "";
        public string CustomerCountry { get; set; } = "";
        public string CustomerCountryCode { get; set; } = "";
        public string CustomerEmail { get; set; } = "";
        public string CustomerFax { get; set; } = "";
        public string CustomerPhone { get; set; } = "";
        public string CustomerCell { get; set; } = "";
        public string CustomerEAN { get; set; } = "";
        public string CustomerRefID { get; set; } = "";
        public string CustomerVatRegNumber { get; set; } = "";
        public string CustomerComment { get; set; } = "";

        public string DeliveryName { get; set; } = "";
        public string DeliveryCompany { get; set; } = "";
        public string DeliveryAddress { get; set; } = "";
        public string DeliveryAddress2 { get; set; } = "";
        public string DeliveryZip { get; set; } = "";
        public string DeliveryCity { get; set; } = "";
        public string DeliveryCountry { get; set; } = "";
        public string DeliveryCountryCode { get; set; } = "";
        public string DeliveryEmail { get; set; } = "";
        public string DeliveryFax { get; set; } = "";
        public string DeliveryPhone { get; set; } = "";
        public string DeliveryCell { get; set; } = "";

        public List<OrderFieldValue> OrderFieldValues { get; set; } = new List<OrderFieldValue>();
        public List<OrderLine> OrderLines { get; set; } = new List<OrderLine>();
    }

    /// <summary>
    /// One line of an order.
    /// </summary>
    public class OrderLine
    {
        public double Quantity { get; set; }
        public string ProductNumber { get; set; } = "";
        public string ProductVariantText { get; set; } = "";
        public Dynamicweb.eCommerce.Prices.PriceInfo UnitPrice { get; set; } = new Dynamicweb.eCommerce.Prices.PriceInfo();
    }

    /// <summary>
    /// The value of a custom order field on one order.
    /// </summary>
    public class OrderFieldValue
    {
        public OrderField OrderField { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// A custom order field.
    /// </summary>
    public class OrderField
    {
        public string ID { get; set; } = "";
        public string Name { get; set; } = "";
        public string TemplateName { get; set; } = "";
        public string SystemName { get; set; } = "";
        public string TypeName { get; set; } = "";
        public int TypeID { get; set; }
    }
}

namespace Dynamicweb.eCommerce.Prices
{
    /// <summary>
    /// A price without VAT and its VAT rate. The texts are worked out from these numbers in the
    /// current culture, with and without the currency symbol.
    /// </summary>
    public class PriceInfo
    {
        public double Price { get; set; }
        public double PricePIP { get; set; }
        public double VATPercent { get; set; }

        private double VAT { get { return Price * VATPercent / 100; } }

        public string PriceFormatted { get { return Price.ToString("C"); } }
        public string PriceFormattedNoSymbol { get { return Price.ToString("N2"); } }
        public string PriceWithVATFormatted { get { return (Price + VAT).ToString("C"); } }
        public string PriceWithVATFormattedNoSymbol { get { return (Price + VAT).ToString("N2"); } }
        public string PriceWithoutVATFormatted { get { return PriceFormatted; } }
        public string PriceWithoutVATFormattedNoSymbol { get { return PriceFormattedNoSymbol; } }
        public string VATFormatted { get { return VAT.ToString("C"); } }
        public string VATFormattedNoSymbol { get { return VAT.ToString("N2"); } }
        public string VATPercentFormatted { get { return VATPercent.ToString() + "%"; } }
    }
}
