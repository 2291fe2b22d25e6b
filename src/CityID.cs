// Street ids, in street-map order.
public enum CityID
{
	Pasta_Street, Pizza_Street, TexMex_Street, Baker_Street, Sandwich_Street, Oriental_Street, BBQ_Street, Breakfast_Street, Waffle_Street
}
