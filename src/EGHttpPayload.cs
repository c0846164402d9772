// The arguments of the item and car requests that carry a payload (sell, use box, unlock car,
// upgrade car). Every field goes into the request record as text.
public class EGHttpPayload
{
	public string encrypt_string;
	public string m_uid;
	public string m_itemId;
	public string m_car_to_unlock;
	public string m_d_car_to_upgrade;
}
