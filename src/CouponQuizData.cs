/// <summary>
/// One coupon quiz from CouponQuizData: the question shown in the guide tips, the answer typed in
/// the coupon popup, and the jewels it pays once.
/// </summary>
public class CouponQuizData
{
	public string question = string.Empty;
	public string answer = string.Empty;
	public int jewel = 0;
}
