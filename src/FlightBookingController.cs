/*
 * Serves the booking page and handles posted bookings by lowering a flight's available seat count
 * with one conditional SQL UPDATE. Book reads the configured connection string, runs the
 * parameterized update, then uses the affected row count to return either a 400 response or a JSON
 * confirmation.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;

namespace FlightBooking.Controllers
{
    public class FlightBookingController : Controller
    {
        // GET: FlightBooking
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Book(Models.FlightBookViewModel viewModel)
        {
            string conn = System.Configuration.ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
            int rowsUpdated;

            using (SqlConnection connection = new SqlConnection(conn))
            {
                connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {

                    // The check and the subtraction happen in one statement, so a zero or negative
                    // request, an unknown flight id or too few seats updates no row; for example,
                    // with 3 seats available and 5 requested, no row matches.
                    command.CommandText = "DECLARE @seat int = @seats; UPDATE [FlightBookings] SET [SeatsAvailability] = [SeatsAvailability] - @seat WHERE [FlightId] = @flightId AND @seat > 0 AND [SeatsAvailability] >= @seat";
                    command.Parameters.AddWithValue("@seats", viewModel.Seats);
                    command.Parameters.AddWithValue("@flightId", viewModel.Id);

                    rowsUpdated = command.ExecuteNonQuery();
}
            }

            // ExecuteNonQuery returns the affected row count, so 0 covers every rejected case
            // above without telling them apart.
            if (rowsUpdated == 0)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest, "The requested number of seats is not available for this flight.");
            }

            return Json(new
            {
                id = viewModel.Id,
                message = string.Format("Booked {0} seat(s) for Flight number {1}.", viewModel.Seats, viewModel.Id)

            });
        }
    }
}
