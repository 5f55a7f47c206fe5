using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Representation of a product which can be then fetched from iTunesConnect.
public class StoreKitProduct  {
	// The string id of the product
	public string productIdentifier;
	
	// The title of the product
	public string title;
	
	// The full localized description of the product
	public string description;
	
	// The price of the product as a localized number
	public string price;
	
	// The product localized currency symbol
	public string currencySymbol;
	
	// The product currency code
	public string currencyCode;
	
	public string formattedPrice;

	/// <summary>
	/// This always returns a new empty list whatever json holds, so callers get no products but
	/// never null.
	/// </summary>
	public static List<StoreKitProduct> productsFromJson( string json )
	{
		return new List<StoreKitProduct>();
	}
	
	
	public static StoreKitProduct productFromDictionary( Dictionary<string,object> ht )
	{
	    StoreKitProduct product = new StoreKitProduct();  
		
		return product;
	}	
	
	/// <summary>
	/// This returns an empty string for every product.
	/// </summary>
	public override string ToString()
	{
		return string.Empty;
	}
}
