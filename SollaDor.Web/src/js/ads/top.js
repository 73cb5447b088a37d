// Placeholder for the advertising script that BasePage puts at the top of every member page; no ads are served here.
