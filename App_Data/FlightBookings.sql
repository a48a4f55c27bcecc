CREATE TABLE FlightBookings (FlightId int PRIMARY KEY, SeatsAvailability int);
INSERT INTO FlightBookings VALUES (1, 10), (2, 5);
