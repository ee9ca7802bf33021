/*
 * Pairs an order request with its check-in and order-creation result.
 */
using static DeliveryMobile.ApiDeliveryWorker;

namespace DeliveryMobile
{
	public class OrderLoayality
	{
		public OrderRequest Request;
		public CheckinAndCheckCreateOrderResult Response;
	}

}
