-- Row_Id keeps the order of the rows; the other columns are named as the .fet file's elements.
CREATE DATABASE IF NOT EXISTS CYRAFEN_Timetable CHARACTER SET utf8mb4;
USE CYRAFEN_Timetable;
CREATE TABLE IF NOT EXISTS Timetable_List (Timetable_Id INT PRIMARY KEY, Institution_Name TEXT, Comments TEXT);
CREATE TABLE IF NOT EXISTS Hours (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Name TEXT);
CREATE TABLE IF NOT EXISTS Days LIKE Hours;
CREATE TABLE IF NOT EXISTS Teachers LIKE Hours;
CREATE TABLE IF NOT EXISTS Subjects LIKE Hours;
CREATE TABLE IF NOT EXISTS Buildings LIKE Hours;
CREATE TABLE IF NOT EXISTS Activity_Tags LIKE Hours;
CREATE TABLE IF NOT EXISTS Years (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Name TEXT, Number_of_Students INT);
CREATE TABLE IF NOT EXISTS Year_Groups (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Year TEXT, Name TEXT, Number_of_Students INT);
CREATE TABLE IF NOT EXISTS Rooms (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Name TEXT, Building TEXT, Capacity INT);
CREATE TABLE IF NOT EXISTS Activities (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Id INT, Subject TEXT, Students TEXT,
    Duration INT, Total_Duration INT, Activity_Group_Id INT, Active BOOL);
CREATE TABLE IF NOT EXISTS Activity_Teachers (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Activity_Id INT, Teacher TEXT);
CREATE TABLE IF NOT EXISTS Time_Constraints (Row_Id INT AUTO_INCREMENT PRIMARY KEY, Timetable_Id INT NOT NULL, Element TEXT, Inner_Xml TEXT);
CREATE TABLE IF NOT EXISTS Space_Constraints LIKE Time_Constraints;
CREATE USER IF NOT EXISTS 'cyrafen'@'localhost' IDENTIFIED BY 'cyrafen';
GRANT ALL ON CYRAFEN_Timetable.* TO 'cyrafen'@'localhost';
